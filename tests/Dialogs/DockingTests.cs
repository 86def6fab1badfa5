using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrameRo.Forms;
using BrameRo.Tests.MainWindow;
using Xunit;

namespace BrameRo.Tests.Dialogs
{
    public class DockingTests
    {
        [Fact]
        public void DockedPanelsSitAgainstTheClientEdgesAndFollowTheWindow()
        {
            MainRunner.Run(BrameRo.Utilities.IOUtility.GetStarterMapFileName(),
                main => main.ActiveMap != null,
                main =>
                {
                    var layers = (DialogForm)Application.OpenForms.Cast<Form>().First(f => f.Name == "LayerDialogForm" && f.Owner == main);
                    var legend = (DialogForm)Application.OpenForms.Cast<Form>().First(f => f.Name == "LegendDialogForm" && f.Owner == main);

                    // Docked left, top and bottom, the panel sits 4 pixels inside those client
                    // edges.
                    layers.Dock = DockPosition.Left | DockPosition.Top | DockPosition.Bottom;
                    Assert.Equal(new Point(main.ClientLeft + 4, main.ClientTop + 4), layers.Location);
                    Assert.Equal(main.ClientBottom - 4, layers.Bottom);

                    legend.Dock = DockPosition.Right | DockPosition.Bottom;
                    Assert.Equal(main.ClientRight - 4, legend.Right);
                    Assert.Equal(main.ClientBottom - 4, legend.Bottom);

                    // A side left free keeps its place: left with right moves nothing.
                    Point before = legend.Location;
                    // This setting moves nothing; the panel keeps the location it had.
                    legend.Dock = DockPosition.Left | DockPosition.Right;
                    Assert.Equal(before, legend.Location);

                    legend.Dock = DockPosition.Right | DockPosition.Bottom;
                    // Shrinking the window by 100 × 60 must carry both docked panels with the
                    // right and bottom edges.
                    main.Size = new Size(main.Width - 100, main.Height - 60);
                    Assert.Equal(main.ClientRight - 4, legend.Right);
                    Assert.Equal(main.ClientBottom - 4, legend.Bottom);
                    Assert.Equal(main.ClientBottom - 4, layers.Bottom);
                    return true;
                });
        }
    }
}
