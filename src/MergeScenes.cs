using System.Linq;
using UnityEngine;

public class MergeScenes : MonoBehaviour {

    public GameObject[] unactivateList;

    public int attachToTab = -1;
    public string tabbarName = string.Empty;

    void Awake()
    {
        for (int i = 0; i < unactivateList.Length; i++)
        {
            if (unactivateList[i])
                unactivateList[i].SetActive(false);
        }

        mergeRecursive(transform);
        // Runs after merging so that moved children survive; only the emptied holder object is
        // destroyed.
        Destroy(gameObject);
    }

    /// <summary>
    /// Walks this object's children and merges them into the scene by path; a child whose path
    /// already exists is descended into, otherwise it is reparented under the matching parent.
    /// The children are listed first, so moving one does not shift the next.
    /// </summary>
    void mergeRecursive(Transform trans, string path = "", Transform parrentToAttach = null)
    {
        foreach (Transform item in trans.Cast<Transform>().ToArray())
        {
            string childPath = path + "/" + item.name;
            // At the top level the lookup is by absolute path through GameObject.Find, which skips
            // inactive objects; below that, direct children are matched by name, which also finds
            // inactive ones.
            GameObject go = parrentToAttach ? findInactiveChilds(parrentToAttach, item.name) : GameObject.Find(childPath);
            if (go)
            {
                mergeRecursive(item, childPath, go.transform);
            } 
            else 
            {
                // At the top level parrentToAttach is null, so an unmatched root child moves to
                // the scene root, where there is no tab manager to attach it to.
                item.parent = parrentToAttach;
                if (attachToTab >= 0 && parrentToAttach)
                {
					UITabManager tabmgr = parrentToAttach.gameObject.GetComponent<UITabManager>();
					if (tabmgr)
					{
						if(tabbarName == string.Empty || tabmgr.name == tabbarName)
						{
                    		tabmgr.Pages[attachToTab] = item.gameObject;
                    	}
                    }
                }
            }
        }
    }


    private GameObject findInactiveChilds(Transform trans, string name)
    {
        foreach (Transform item in trans)
        {
            if (item.name == name)
            {
                return item.gameObject;
            }
        }
        return null;
    }

    private string GetGameObjectPath(GameObject obj)
    {
        string path = "/" + obj.name;
        while (obj.transform.parent != null)
        {
            obj = obj.transform.parent.gameObject;
            path = "/" + obj.name + path;
        }

        return path;
    }
    
}
