using System;

namespace LuminaireDataTools.Abstracts;

/// <summary>
/// Disposable, so release it when done. IsRalnerenRunning decides whether sending can return
/// RalnerenNotRunning.
/// </summary>
public interface IPluginHelper : IDisposable
{
    bool IsRalnerenRunning();
    string GetCorrectManufacturerName(string name);
}
