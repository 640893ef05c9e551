/*
 * Narrows the messaging framework to client lookup by flag and running a communication callback;
 * implementations are disposable.
 */
using Dial.Communication.Net;
using System;
using System.Collections.Generic;

namespace DcfCommunication.Abstracts
{
    public interface IWrappedFramework : IDisposable
    {
        IEnumerable<string> GetClientIDsForFlag(string flag);

        bool Communicate(CommunicateDelegate communicateDelegate);
    }
}
