namespace LuminaireDataTools.Abstracts;

/// <summary>
/// Outcome of sending a product. Only Sent and Added mean the product reached the application.
/// Added additionally confirms that a scene element exists.
/// </summary>
public enum DispatchStatus
{
    /// <summary>
    /// Sending failed for some unexpected technical reason.
    /// In general this shouldn't happens.
    /// Should it happened, you should examine the task's excepotion that caused this failure.
    /// The log file may provide you more information.
    /// </summary>
    Failed,

    /// <summary>
    /// There is no product to be send.
    /// This shouldn't happen, because the calling code should check for that before
    /// calling the RalneRen task.
    /// </summary>
    NoProduct,

    /// <summary>
    /// The given product is invalid.
    /// This shouldn't happen, because the calling code should check for that before
    /// calling the RalneRen task.
    /// </summary>
    InvalidProduct,

    /// <summary>
    /// The product was sent to RalneRen, but we don't know anything about the external result,
    /// except that the product was writte to RalneRen' comdev database.
    /// </summary>
    Sent,

    /// <summary>
    /// The product wasn't sent because RalneRen is not running.
    /// </summary>
    RalnerenNotRunning,

    /// <summary>
    /// The product was sent to RalneRen and after a successfull call to the external API we know
    /// that RalneRen has added an element to the scene.
    /// </summary>
    Added
}
