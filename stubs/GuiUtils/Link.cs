// Stand-in for the Link control of the GuiUtils library, which is not part of this project.
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GuiUtils
{
    /// <summary>
    /// A clickable text: its content is the text shown, and Click is raised when the left button
    /// is released over it.
    /// </summary>
    public class Link : TextBlock
    {
        public event MouseButtonEventHandler Click;

        public Link()
        {
            Foreground = Brushes.Blue;
            TextDecorations = System.Windows.TextDecorations.Underline;
            Cursor = Cursors.Hand;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (Click != null)
                Click(this, e);
        }
    }
}
