// Stand-in for the SmartFoxServer 2X client API (Sfs2X.Requests): the requests the game sends.
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    public interface IRequest { }

    public abstract class BaseRequest : IRequest { }

    public class LoginRequest : BaseRequest
    {
        internal readonly string UserName;
        internal readonly ISFSObject Params;

        public LoginRequest(string userName, string password, string zoneName, ISFSObject parameters)
        {
            // The password and zone name are dropped; the real request sends them.
            UserName = userName; Params = parameters;
        }

        public LoginRequest(string userName, string password, string zoneName) : this(userName, password, zoneName, null) { }
    }

    public class LogoutRequest : BaseRequest { }

    public class ExtensionRequest : BaseRequest
    {
        internal readonly string Command;
        internal readonly ISFSObject Params;

        public ExtensionRequest(string extCmd, ISFSObject parameters)
        {
            Command = extCmd; Params = parameters;
        }
    }
}
