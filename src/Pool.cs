using System.Collections.Generic;
using UnityEngine;

namespace Sys
{
    /// <summary>
    /// Makes rows from its prefab and takes them all back on Clear.
    /// </summary>
    public class Pool : MonoBehaviour
    {
        public Node prefab;

        private List<Node> items = new List<Node>();

        public Node Create()
        {
            Node item = Instantiate(prefab);
            items.Add(item);
            return item;
        }

        public void Clear()
        {
            foreach (Node item in items)
            {
                Destroy(item.gameObject);
            }
            items.Clear();
        }
    }
}
