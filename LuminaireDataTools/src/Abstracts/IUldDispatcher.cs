/*
 * Sends a ULD product to the project or the database, returning a DispatchStatus.
 */
using System;
using UnifiedLuminaireDataTools.Abstract;

namespace LuminaireDataTools.Abstracts;

public interface IUldDispatcher : IDisposable
{
    DispatchStatus SendToProject(IUldProduct product);
    DispatchStatus SendToDatabase(IUldProduct product);
}
