/*
 * An exception type that carries no message or inner exception.
 */
using System;

namespace Locker.Tools.SignalR.Exceptions;

public class NotConnectedException : Exception
{
    public NotConnectedException()
    {
        
    }
}
