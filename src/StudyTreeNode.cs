using System.Windows.Forms;

namespace Solvelin.Ace.UI
{
    /// <summary>
    /// Represents a single node in the Study view
    /// </summary>
    public class StudyTreeNode : TreeNode
    {
        /// <summary>
        /// Holds a reference to the given StudyInfo, not a copy; null until assigned.
        /// </summary>
        private StudyInfo m_StudyInfo;
        /// <summary>
        /// create tree node
        /// </summary>
        public StudyTreeNode()
        {
        }
        /// <summary>
        /// create tree node with string
        /// </summary>
        /// <param name="s"></param>
        public StudyTreeNode(string s)
            : base(s)
        {
        }
        /// <summary>
        /// study info data item
        /// </summary>
        public StudyInfo StudyInfo
        {
            get { return m_StudyInfo; }
            set { m_StudyInfo = value; }
        }
    }
}
