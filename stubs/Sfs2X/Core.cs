// Stand-in for the SmartFoxServer 2X client API (Sfs2X.Core): events and their listener delegate.
using System.Collections;

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public BaseEvent(string type, IDictionary args) { Type = type; Params = args ?? new Hashtable(); }
        public string Type { get; }
        public IDictionary Params { get; set; }
    }

    /// <summary>Params per type: see the event names below.</summary>
    public class SFSEvent : BaseEvent
    {
        public const string CONNECTION = "connection";                 // success: bool
        public const string CONNECTION_LOST = "connectionLost";        // reason: string
        public const string LOGIN = "login";                           // user: User, data: ISFSObject
        public const string LOGIN_ERROR = "loginError";                // errorMessage: string, errorCode: short
        public const string LOGOUT = "logout";
        public const string EXTENSION_RESPONSE = "extensionResponse";  // cmd: string, params: ISFSObject
        public const string ROOM_JOIN = "roomJoin";                    // room: Room

        public SFSEvent(string type, IDictionary args) : base(type, args) { }
    }
}

// Imported by src files, nothing used from it.
namespace Sfs2X.Logging { }
