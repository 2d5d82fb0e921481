/*
 * Same record as DataItem, but the Id is 64-bit and is read and written with GetLong and PutLong
 * under "id".
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Sfs2X.Entities.Data;

public class DataItemLongId
{
    public Int64 Id;
	
	public DataItemLongId()
	{
	}
	
    public DataItemLongId(ISFSObject data)
	{
		ReadData(data);
	}
	
    public virtual void ReadData(ISFSObject data)
	{
		Id = data.GetLong("id");
	}
	
    public virtual void BuildData(ISFSObject data)
	{
		data.PutLong("id", Id);
	}
	
	// Генерация в обратной последовательности, чтобы не мешать реальным данным с id>0
    protected bool GenerateDummyItemId(ICollection<Int64> collection, int stepMax = 10)
    {
        // Decrements Id until the collection no longer holds it or stepMax steps have run, and
        // returns true if the final Id is still in the collection.
        int i = 0;
        do {
            Id--;
            i++;
        } while (collection.Contains(Id) && i < stepMax);

        return collection.Contains(Id);
    }
}
