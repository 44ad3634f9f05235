/*
 * Checks the SDK's window plumbing against real WinForms windows. One test puts a two-field add-on
 * control into a host panel by handle, resizes it and moves focus with Tab through the
 * IPluginControl interface. The other shows a tool form modally with only the host's window handle
 * and checks that the host becomes its owner.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EvtaVik.DonorWise.SDK;
using Xunit;

namespace EvtaVik.DonorWise.Tests
{
    /// <summary>An add-on control placed in a host window, and a tool form owned by it (needs an X display).</summary>
    public class SdkTests
    {
        /// <summary>
        /// Two text boxes, the second placed lower, give the tab-order test a first and last field.
        /// </summary>
        class TwoFields : TPluginUserControl
        {
            public readonly TextBox First = new TextBox(), Second = new TextBox { Top = 30 };
            public TwoFields() { Controls.Add(First); Controls.Add(Second); }
        }

        [Fact]
        public void AnAddOnControlEntersTheHostPanelAndTabsThroughItsFields()
        {
            using (Form Host = new Form { Size = new Size(500, 400) })
            {
                Panel Container = new Panel { Location = new Point(20, 20), Size = new Size(300, 200) };
                Host.Controls.Add(Container);
                Host.Show();
                TwoFields AddOn = new TwoFields();
                IPluginControl Control = AddOn.GetControl();
                Control.LoadIntoContainer(Container.Handle, 300, 200);
                // Pumps pending window messages so the reparenting and showing have taken effect
                // before the asserts.
                Application.DoEvents();
                Assert.True(AddOn.Visible);
                // Loading places the control at the container's top left, sized to the given width
                // and height.
                Assert.Equal(new Rectangle(0, 0, 300, 200), AddOn.Bounds);
                Control.Resize(280, 150);
                Assert.Equal(new Size(280, 150), AddOn.Size);
                AddOn.First.Select();
                Assert.True(Control.ProcessTabKey(true));
                Assert.Same(AddOn.Second, AddOn.ActiveControl);
                // From the last field, a forward Tab returns false.
                Assert.False(Control.ProcessTabKey(true));
                Assert.True(Control.ProcessTabKey(false));
                Assert.Same(AddOn.First, AddOn.ActiveControl);
            }
        }

        [Fact]
        public void AToolScreenIsShownModalOverTheHostWindowGivenOnlyItsHandle()
        {
            using (Form Host = new Form())
            using (Form Tool = new Form())
            {
                Host.Show();
                Form Owner = null;
                // Closing as soon as the form is shown ends the modal loop without user input, and
                // the owner is read while the form is still open.
                Tool.Shown += delegate { Owner = Tool.Owner; Tool.Close(); };
                // A form closed this way reports Cancel.
                Assert.Equal(DialogResult.Cancel, TToolScreenHelper.ShowDialog(Tool, Host.Handle));
                Assert.Same(Host, Owner);
            }
        }
    }
}
