/*
 * One whitelisted namespace and the type names denied inside it; the name is fixed at
 * construction, and BlackTypes starts as an empty list.
 */
using System.Collections.Generic;

namespace SandboxServices
{
    internal class WhitelistType
    {
        public WhitelistType(string name)
        {
            Namespace = name;
            BlackTypes = new List<string>();
        }
        public string Namespace { get; private set; }
        public List<string> BlackTypes { get; internal set; }
}
}
