using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BrameRo.Tests.MainWindow
{
    public class StartTests
    {
        [Fact]
        public void MainWindowOpensWithItsPanelsAndAMap()
        {
            // A first run: the starter map opens.
            BrameRo.Properties.Settings.Default.CreateFirstRunMap = true;
            // The check runs only once a map is active, and the layer and legend panels must
            // already be open, owned by the main window and visible.
            MainRunner.Run(null,
                main => main.ActiveMap != null,
                main =>
                {
                    Assert.Contains(Application.OpenForms.Cast<Form>(), f => f.Name == "LayerDialogForm" && f.Owner == main && f.Visible);
                    Assert.Contains(Application.OpenForms.Cast<Form>(), f => f.Name == "LegendDialogForm" && f.Owner == main && f.Visible);
                    Assert.NotEmpty(main.ActiveMap.MapTitle);
                    return true;
                });
        }
    }
}
