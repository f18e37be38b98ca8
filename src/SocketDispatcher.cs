/*
 * Shared dispatcher keyed by 16-bit ids, with byte-array payloads.
 */
using System;

public class SocketDispatcher : DispatcherBase<SocketDispatcher, byte[] ,UInt16>
{
    public SocketDispatcher() : base(){}
}
