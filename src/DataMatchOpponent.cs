/*
 * An opponent item that reads first and last names from "namefirst" and "namelast" after the base
 * DataItem fields.
 */
using Sfs2X.Entities.Data;

public class DataMatchOpponent : DataItem
{
    public string FirstName;
    public string LastName;

    public DataMatchOpponent()
    {
    }

    public DataMatchOpponent(ISFSObject data) : base(data)
    {
    }

    public override void ReadData(ISFSObject data)
    {
        // The base fields are read first, then the two names.
        base.ReadData(data);
        FirstName = data.GetUtfString("namefirst");
        LastName = data.GetUtfString("namelast");
    }
}
