using System.Windows.Controls;

namespace ZensaNo
{
    /// <summary>
    /// Ink drawn by dragging on the FX panel, with its custom cursor following the pointer.
    /// </summary>
    public partial class UTSP008 : UserControl
    {
        public UTSP008()
        {
            InitializeComponent();
        }
    }
}
