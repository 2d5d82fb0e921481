/*
 * Base record whose int Id ReadData and BuildData map to the key "id", and subclasses extend both
 * methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Sfs2X.Entities.Data;

public class DataItem
{
    public int Id;
	
	public DataItem()
	{
	}
	
    public DataItem(ISFSObject data)
	{
		ReadData(data);
	}
	
    public virtual void ReadData(ISFSObject data)
	{
		Id = data.GetInt("id");
	}
	
    public virtual void BuildData(ISFSObject data)
	{
		data.PutInt("id", Id);
	}
	
	// Генерация в обратной последовательности, чтобы не мешать реальным данным с id>0
    protected bool GenerateDummyItemId(ICollection<int> collection, int stepMax = 10)
    {
        // Decrements Id at least once and up to stepMax times while the collection holds it, and
        // returns true if it is still taken. For example, Id 0 with {-1} ends at -2 and returns
        // false.
        int i = 0;
        do {
            Id--;
            i++;
        } while (collection.Contains(Id) && i < stepMax);

        return collection.Contains(Id);
    }
}
