/*
 * Delegate signatures for call, file-transfer, peer and text-message notifications, identified by
 * host name, IP address or file name; none is raised or subscribed to in the code shown.
 */
namespace AlneDor.Client.HuRmSystem
{
    internal delegate void CallAcceptedHandler();
    internal delegate void DataArrivedHandler(byte[] data, string senderIP);
    internal delegate void EndCallRequestedHandler();
    internal delegate void FileAcceptedHandler(string hostName, string fileName);
    internal delegate void FileSendRequestedHandler(string hostName, string fileName);
    internal delegate void IncomingCallHandler(string hostName);
    internal delegate void PeerAddedHandler(string hostName, string ipAddress);
    internal delegate void PeerRemovedHandler(string hostName);
    /// <summary>
    /// Same as PeerRemovedHandler, but also passes the peer's IP address.
    /// </summary>
    internal delegate void PeerRemovedHandlerEx(string hostName, string ipAddress);
    internal delegate void TextMessageArrivedHandler(string hostName, string message);
}
