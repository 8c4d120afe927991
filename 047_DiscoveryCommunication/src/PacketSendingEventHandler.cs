namespace Discovery.Communication
{
    /// <summary>
    /// This event is used to distribute sent commands.
    /// </summary>
    /// <param name="packet">An byte array containing the packet.</param>
    /// <param name="cancel">True to cancel.</param>
    public delegate void PacketSendingEventHandler(byte[] packet, ref bool cancel);
}
