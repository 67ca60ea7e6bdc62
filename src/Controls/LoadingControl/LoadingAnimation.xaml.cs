/*
 * Code-behind for two WPF user controls, Block and LoadingAnimation, whose constructors only load
 * their XAML-defined content.
 */
using System.Windows.Controls;

namespace Rain.Controls.LoadingControl
{
    public partial class Block : UserControl
    {
        public Block()
        {
            // Required to initialize variables
            InitializeComponent();
        }
    }

    public partial class LoadingAnimation : UserControl
    {
        public LoadingAnimation()
        {
            // Required to initialize variables
            InitializeComponent();
        }
    }
}
