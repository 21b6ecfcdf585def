// Replacement for the UnitySocketIO package's SocketIOEvent.
namespace UnitySocketIO.Events
{
    /// <summary>
    /// One received event: its name and its first argument as JSON text (null when it had none).
    /// </summary>
    public class SocketIOEvent
    {
        public string name;
        public string data;

        public SocketIOEvent(string name, string data)
        {
            this.name = name;
            this.data = data;
        }
    }
}
