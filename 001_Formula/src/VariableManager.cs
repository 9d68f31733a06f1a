/*
 * Collects the variable nodes of a tree and links them to one shared name table. loadVariable
 * walks the Args of function nodes recursively, handing its dictionary and list to child managers
 * so every level fills the same collections. The first VariableNode seen for each name becomes
 * that name's entry, and every VariableNode is listed. setVariable then gives each listed node the
 * shared dictionary, so it has to run after loadVariable.
 */
using Formula.Node;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace Formula
{
    public class VariableManager
    {
        public IDictionary<string, IValueNode> variableDictionary { get; set; }
        public INode Node { get; set; }
        public string Formula { get; set; }
        public List<INode> variableNode { get; set; }

        public VariableManager(INode node, string formula = null)
        {
            this.variableDictionary = new ConcurrentDictionary<string, IValueNode>();
            this.variableNode = new List<INode>();
            this.Formula = formula;
            this.Node = node;
        }

        public void loadVariable()
        {
            if (this.Node is VariableNode)
            {
                // Add through IDictionary throws on an existing key, hence the check; later nodes
                // with the same name are listed but not stored.
                if (!this.variableDictionary.ContainsKey((string)((VariableNode)this.Node).Value))
                    this.variableDictionary.Add((string)((VariableNode)this.Node).Value, (IValueNode)this.Node);
                this.variableNode.Add(this.Node);
            }
            else if (this.Node is IFunctionNode)
            {
                foreach (INode currentNode in ((IFunctionNode)this.Node).Args)
                {
                    if (currentNode != null)
                    {
                        // Child managers get the default null formula and are given this manager's
                        // collections, replacing the ones their constructor created.
                        var varM = new VariableManager(currentNode);
                        varM.variableDictionary = this.variableDictionary;
                        varM.variableNode = this.variableNode;
                        varM.loadVariable();
                    }
                }
            }
        }

        public void setVariable()
        {
            foreach (INode v in variableNode)
                ((VariableNode)v).variableDictionary = this.variableDictionary;

        }
    }
}
