using System.Windows.Controls;

namespace ZensaNo
{
    /// <summary>
    /// A few items in an AnimatingWrapPanel, wrapped into rows that glide to their places.
    /// </summary>
    public partial class UTSP011 : UserControl
    {
        public UTSP011()
        {
            InitializeComponent();
        }
    }
}
