/*
 * Shows one account in a read-only text box. Setting the TorenAccount property stores the account
 * and writes its Id and name into the box, or clears the box when the account is null.
 */
using System.Windows.Forms;
using Aoc;

namespace Solvelin.Ace.UI
{
    public partial class AccountEditControl : UserControl
    {
        private TorenAccount m_Account;

        public event AccountSelectedHandler AccountSelected;

        public AccountEditControl()
        {
            InitializeComponent();
        }

        private void SetAccount(TorenAccount acc)
        {
            m_Account = acc;
            // A null account is stored and the text box is cleared.
            if (ReferenceEquals(acc, null))
            {
                m_AccountTextBox.Text = string.Empty;
                return;
            }

            string text = string.Format("{0}{1} - {2}{3}", "\u200E", acc.Id, "\u200F", acc.AccountName);
            m_AccountTextBox.Text = text;
        }

        public void SetAccountStyle()
        {
            string parentName = Parent.GetType().FullName;
            DrawStyle style = AceSkinManager.Instance.CurrentSkin.GetDrawStyle(parentName, "");
        }

        public TorenAccount TorenAccount
        {
            get { return m_Account; }
            set { SetAccount(value); }
        }
    }
}
