using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Controls;
using Xunit;

namespace LanroNia.Tests.Client
{
    // The image settings of a module (Settings, OS image configuration): the image its applications come from and the
    // image they are analyzed against, offered among the module's valid combinations; the choice is kept in the module's
    // configuration.
    public class ModuleImageConfigurationViewTests
    {
        [Fact]
        public void ASourceImageWithoutTheChosenTargetLeavesNoTarget()
        {
            OSImageItem xp = new OSImageItem { Imageid = 1, ImageName = "Windows XP" };
            OSImageItem vista = new OSImageItem { Imageid = 2, ImageName = "Windows Vista" };
            OSImageItem win7 = new OSImageItem { Imageid = 3, ImageName = "Windows 7" };
            OSImageItem win8 = new OSImageItem { Imageid = 4, ImageName = "Windows 8" };
            ModuleImageConfiguration configuration = new ModuleImageConfiguration
            {
                ModuleName = "Windows 7",
                DoesRequirePreImage = true,
                PreImage = xp,
                Image = win7,
                ValidImageConfigurations = new[]
                {
                    new ValidImageCombination { PreImage = xp, PostImage = win7 },
                    new ValidImageCombination { PreImage = vista, PostImage = win8 }
                }
            };
            Type viewType = typeof(QueueTaskDisplay).Assembly.GetType("BriveTor.ASM.Settings.ImageConfiguration.ModuleImageConfigurationView");

            using (var form = new Form())
            {
                var view = (Control)Activator.CreateInstance(viewType, configuration, null, new List<OSImageItem> { xp, vista, win7, win8 }, new List<DeprecatedMappingItem>());
                form.Controls.Add(view);
                form.Show();
                ComboBox source = (ComboBox)view.Controls.Find("cboPreImage", true).Single();
                ComboBox target = (ComboBox)view.Controls.Find("cboImage", true).Single();

                source.SelectedIndex = 1;

                Assert.Equal(new[] { "Windows 8" }, target.Items.Cast<object>().Select(item => item.ToString()));
                Assert.Null(target.SelectedItem);
                Assert.Same(vista, configuration.PreImage);
                Assert.Null(configuration.Image);
            }
        }
    }
}
