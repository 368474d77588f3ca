/*
 * A named tree node whose Items are child nodes of the same type, so nesting can go to any depth.
 */
using System;
using System.Collections.Generic;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class ForwardPathNodeCollection
    {
        private string _name;
        /// <summary>
        /// Starts empty, so a leaf is simply a node with no items. Both constructors leave the list
        /// empty, and the setter can replace it, including with null.
        /// </summary>
        private List<ForwardPathNodeCollection> _items = new List<ForwardPathNodeCollection>();

        public ForwardPathNodeCollection() { }

        public ForwardPathNodeCollection(string name)
        {
            _name = name;
        }

        public string Name {
            get { return _name; }
            set { _name = value; }
        }

        public List<ForwardPathNodeCollection> Items {
            get { return _items; }
            set { _items = value; }
        }
            
    }
}
