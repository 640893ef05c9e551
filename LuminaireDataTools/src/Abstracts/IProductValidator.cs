using System;
using UnifiedLuminaireDataTools.Abstract;

namespace LuminaireDataTools.Abstracts;

/// <summary>
/// Disposable. Use IsProductValidToSaveFile before writing, because a product that loaded
/// successfully can still fail to save.
/// </summary>
public interface IProductValidator : IDisposable
{
    /// <summary>
    /// Determines if a product is valid to be saved to an file.
    /// <br />
    /// <br />
    /// Remarks:<br />
    /// Not every product that is readable with this library is savable.
    /// This is quirky.<br />
    /// To avoid this, use this method.
    /// </summary>
    /// <param name="uldProduct">The product that you want to examine.</param>
    /// <returns></returns>
    bool IsProductValidToSaveFile(IUldProduct uldProduct);

    /// <summary>
    /// Determines if a product is valid to be saved to an file.
    /// <br />
    /// <br />
    /// Remarks:<br />
    /// Not every product that is readable with this library is savable.
    /// This is quirky.<br />
    /// To avoid this, use this method.
    /// </summary>
    /// <param name="uldProduct">The product that you want to examine.</param>
    /// <returns></returns>
    bool IsProductValid(IUldProduct uldProduct);
}
