/*
 * Tests the UI settings property bag, in which one root bag holds all values and each sub-bag
 * reads and writes them under its own name path, joined with '$' before the root name. Sub-bags
 * see only keys under their own prefix, including those of their descendants. View models bound to
 * a sub-bag fall back to defaults until a value is stored. Serialize writes a PropertyList of
 * Name/Value elements, and Deserialize replaces the whole content on success. The file also checks
 * a value converter, output-only case labels and a parameterless delegate command.
 */
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation;
using ObroRo.Common.Presentation.Controls.ChannelSelection;
using ObroRo.Common.Presentation.Converters;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.Common.Presentation.UISettings.Exceptions;
using Xunit;

namespace ObroRo.Tests
{
    public class UISettingsTests
    {
        // The report settings keep one sub-bag per region, each bound to a channel selection view model.
        [Fact]
        public void ChannelSelectionsBoundToSubBagsAreSerializedAndReadBack()
        {
            var reportSettings = UIPropertyBag.CreateRootBag("CaseReports");
            // Each view model gets a sub-bag named after its RegionId, and that name becomes the
            // middle segment of every key it stores.
            var depth = new ChannelSelectionViewModel(RegionId.CompressionDepth, reportSettings.CreateSubBag(RegionId.CompressionDepth.ToString()));
            var impedance = new ChannelSelectionViewModel(RegionId.Impedance, reportSettings.CreateSubBag(RegionId.Impedance.ToString()));

            // Nothing stored yet: the attribute's default applies.
            Assert.True(depth.IsSelected);
            Assert.True(impedance.IsSelected);

            impedance.IsSelected = false;
            depth.IsSelected = true;
            var xml = reportSettings.Serialize().ToString();

            // Turns the serialized Property elements into a name-to-value map so the full stored
            // keys and their text values can be checked directly.
            var properties = XDocument.Parse(xml).Root.Elements("Property").ToDictionary(p => (string)p.Attribute("Name"), p => (string)p.Attribute("Value"));
            Assert.Equal("False", properties["CaseReports$Impedance$[BoundProperty:IsSelected]"]);
            Assert.Equal("True", properties["CaseReports$CompressionDepth$[BoundProperty:IsSelected]"]);

            // A fresh root with the same name is loaded before its sub-bags exist; the sub-bags
            // must reuse the same names to find the stored keys.
            var restored = UIPropertyBag.CreateRootBag("CaseReports");
            restored.Deserialize(xml);
            var restoredDepth = new ChannelSelectionViewModel(RegionId.CompressionDepth, restored.CreateSubBag(RegionId.CompressionDepth.ToString()));
            var restoredImpedance = new ChannelSelectionViewModel(RegionId.Impedance, restored.CreateSubBag(RegionId.Impedance.ToString()));

            Assert.True(restoredDepth.IsSelected);
            Assert.False(restoredImpedance.IsSelected);
        }

        [Fact]
        public void SubBagsShareTheRootStorageButSeeOnlyTheirOwnKeys()
        {
            var root = UIPropertyBag.CreateRootBag("Root");
            var variant2 = root.CreateSubBag("Variant 2");
            // "Variant 20" begins with the text "Variant 2", so these two bags check that one
            // sub-bag's keys do not show up in the other.
            var variant20 = root.CreateSubBag("Variant 20");
            var subvariant = variant2.CreateSubBag("Subvariant 1");

            variant2["Width"] = "10";
            variant20["Width"] = "20";
            // Storing null and reading a key that was never stored both give an empty string.
            subvariant["Height"] = null;

            Assert.Equal("10", variant2["Width"]);
            Assert.Equal("20", variant20["Width"]);
            Assert.Equal(string.Empty, subvariant["Height"]);
            Assert.Equal(string.Empty, subvariant["Missing"]);
            // A bag counts and enumerates its descendants' keys, relative to itself.
            Assert.Equal(2, variant2.Count);
            Assert.Equal(new[] { "Subvariant 1$Height", "Width" }, variant2.Select(p => p.Key).OrderBy(k => k).ToArray());
            // The root counts Variant 2's two keys plus Variant 20's Width, giving 3.
            Assert.Equal(3, root.Count);

            // Clear on a sub-bag removes its own and its descendants' keys but not those of its
            // siblings.
            variant2.Clear();
            Assert.Equal(0, variant2.Count);
            Assert.Equal(1, root.Count);
            Assert.Equal("20", variant20["Width"]);
        }

        [Fact]
        public void DeserializeRefusesBadXmlAndSkipsIncompleteEntries()
        {
            var bag = UIPropertyBag.CreateRootBag("Root");
            bag["Kept"] = "1";

            // An unclosed element cannot be parsed, and the exception message quotes the rejected
            // input.
            var notXml = Assert.Throws<UIPropertyBagSerializationException>(() => bag.Deserialize("<PropertyList>"));
            Assert.Contains("<PropertyList>", notXml.Message);

            const string duplicate = "<PropertyList><Property Name='Root$A' Value='1'/><Property Name='Root$A' Value='2'/></PropertyList>";
            // Two Property elements with the same Name are rejected, and the bag still holds
            // "Kept", so a failed load leaves it unchanged.
            Assert.Throws<UIPropertyBagSerializationException>(() => bag.Deserialize(duplicate));
            Assert.Equal("1", bag["Kept"]);

            // A document without a PropertyList leaves the bag as it was.
            bag.Deserialize("<Other/>");
            Assert.Equal("1", bag["Kept"]);

            // The PropertyList may sit inside another element; a Property without a Value is
            // skipped, and a successful load drops the earlier "Kept" key.
            bag.Deserialize("<Settings><PropertyList><Property Name='Root$A' Value='x'/><Property Name='Root$B'/></PropertyList></Settings>");
            Assert.Equal("x", bag["A"]);
            Assert.False(bag.ContainsKey("B"));
            Assert.False(bag.ContainsKey("Kept"));
        }

        // A view keeps its sub-bag while the settings are loaded into the root; the stored values are read as they were saved.
        [Fact]
        public void SettingsLoadedIntoTheRootReachSubBagsMadeBefore()
        {
            var root = UIPropertyBag.CreateRootBag("SdkCaseView");
            var timeShift = root.CreateSubBag("TimeShift");

            // Loading into the root after the sub-bag exists still reaches it, and the sub-bag's
            // write shows up in the root's serialized output.
            root.Deserialize("<PropertyList><Property Name='SdkCaseView$TimeShift$Seconds' Value='2'/></PropertyList>");
            Assert.Equal("2", timeShift["Seconds"]);
            timeShift["Seconds"] = "3";
            Assert.Contains("Value=\"3\"", root.Serialize().ToString());

            // A key not yet stored reads as unset, which leaves the typed property at its default.
            Assert.Same(DependencyProperty.UnsetValue, new UIPropertyConverter().Convert(DependencyProperty.UnsetValue, typeof(int), null, CultureInfo.InvariantCulture));
        }

        // A label given only its output matches any value; a command without a predicate runs when no parameter is bound.
        [Fact]
        public void OutputOnlyLabelsMatchAndParameterlessCommandsRun()
        {
            var labels = new CaseLabelCollection();
            // Adding a label with only an output string should give a case that matches any input.
            labels.Add("Any");
            Assert.True(labels.Single().IsMatch(CultureInfo.InvariantCulture, new object[] { 5 }));
            Assert.Equal("Any", labels.Single().Output);

            bool? shown = null;
            ICommand show = new DelegateCommand<bool>(s => shown = s);
            // A null parameter reaches the bool action as false; shown starts as null, so an
            // assertion of False proves the action ran.
            show.Execute(null);
            Assert.False(shown);
        }
    }
}
