// Stand-in for the SmartFoxServer 2X client API (Sfs2X.Entities): the logged-in user and a room.
namespace Sfs2X.Entities
{
    public interface User { }
    public interface Room { }

    public class SFSUser : User
    {
        public SFSUser(int id, string name) { Id = id; Name = name; }
        public int Id { get; }
        public string Name { get; }
        public override string ToString() { return "[User: " + Name + ", Id: " + Id + "]"; }
    }
}

// Imported by src files, nothing used from it.
namespace Sfs2X.Entities.Variables { }
