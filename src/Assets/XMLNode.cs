/*
 * Walks a tree of hashes and lists along a path split on '>'. A name step looks up a key in the
 * current node; the step after a list is parsed as an index into it. The typed getters cast the
 * result with as, giving null when the type doesn't match.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class XMLNode : Hash
{
    public virtual XMLNodeList GetNodeList(string path)
    {
        return GetObject(path) as XMLNodeList;
    }

    public virtual XMLNode GetNode(string path)
    {
        return GetObject(path) as XMLNode;
    }

    public virtual string GetValue(string path)
    {
        return GetObject(path) as string;
    }

    object GetObject(string path)
    {
        var paths = path.Split('>');
        var node = this;
        XMLNodeList nodeList = null;
        var expectingNodeList = false;
        object output = null;
        for (int i = 0; i<paths.Length; i++ ) {
            if (expectingNodeList) {
                // For example, in "items>2>name", "items" gives a list, "2" picks its third item,
                // and "name" reads from that node.
                var item = nodeList[UnityBuiltins.parseInt(paths[i])];
                node = (XMLNode) item;
                output = item;
                expectingNodeList = false;
            }
            else {
                output = node[paths[i]];
                if (output is UnityScript.Lang.Array) {
                    nodeList = (XMLNodeList) output;
                    expectingNodeList = true;
                }
                else {
                    // A value that isn't a list ends the walk. If path steps remain, the prefix
                    // actually reached is logged and this value is returned anyway.
                    if (i != paths.Length - 1){
                        var ps = string.Empty;
                        for (var j = 0; j<=i;j++) {
                            ps += ">" + paths[j];
                        }
                        Debug.Log("xml path search truncated. Wanted: " + path + " got: " + ps);
                    }
                    return output;
                }
            }
        }

        // A path that ends on a list name returns the list; one that ends on an index returns the
        // item found there.
        return expectingNodeList ? (object) nodeList : (object) node;
    }

}
