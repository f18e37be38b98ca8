namespace ZalviTix
{
    /// <summary>
    /// Turns a request into its body bytes (SessionMgr.RegReqMessage).
    /// </summary>
    public delegate byte[] FuncDelegateEn(IMessage msg);

    /// <summary>
    /// Turns a received body into its message object (the SynPackageDecoder methods).
    /// </summary>
    public delegate object FuncDelegateDe(byte[] buff);

    /// <summary>
    /// Applies a decoded message on the main thread (the SynCallBack methods).
    /// </summary>
    public delegate void CallBackFunc(object obj);
}
