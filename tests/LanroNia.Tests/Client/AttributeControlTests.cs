using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Applications.Controls;
using BriveTor.ASM.Common.WebServices;
using Xunit;

namespace LanroNia.Tests.Client
{
    // The properties form shows each application attribute with its control; a list attribute offers its pick list's
    // values after a blank choice.
    public class AttributeControlTests
    {
        /// <summary>
        /// Recursion finds the combo box however deep the control nests it.
        /// </summary>
        static IEnumerable<Control> All(Control owner)
        {
            return owner.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        [Fact]
        public void ListAttributeWithAnEmptyPickListOffersTheBlankChoice()
        {
            var attribute = new SingleAttribute { Name = "Owner", UniqueIdentifier = "owner", Datatype = AttributeDataType.LIST };
            using (var form = new Form())
            {
                var control = new AttributeControl(attribute, new List<AttributeListValue>());
                form.Controls.Add(control);
                form.Show();

                ComboBox list = All(control).OfType<ComboBox>().Single();
                // An empty pick list still gives exactly one item, the blank choice.
                Assert.Equal(new[] { "" }, list.Items.Cast<AttributeListValue>().Select(v => v.Value));
            }
        }
    }
}
