/*
 * Reaches the screen templates as the designer does: the factories are composed by MEF from the
 * EJ.Web.Design assembly and each template generates on the stand-in designer host. Every test
 * uses its own screen names, since Editors.RenderedList is shared by the whole process.
 */
namespace EJ.Web.Design.Tests
{
    using EJ.Web.Editors;
    using Microsoft.LightSwitch.Designers.ScreenTemplates.Model;
    using Microsoft.LightSwitch.Model;
    using Microsoft.LightSwitch.Model.Storage;
    using Stubs;
    using System.Collections.Generic;
    using System.ComponentModel.Composition.Hosting;
    using System.Linq;
    using Xunit;

    public class ScreenTemplateTests
    {
        /// <summary>
        /// A new container is built on every call, so each caller gets its own exports; MEF fills
        /// each metadata dictionary from the properties of the metadata attributes, giving the
        /// TemplateId and TargetPlatform keys.
        /// </summary>
        private static IEnumerable<System.Lazy<IScreenTemplateFactory, IDictionary<string, object>>> Factories()
        {
            var container = new CompositionContainer(new AssemblyCatalog(typeof(RenderedList).Assembly));
            return container.GetExports<IScreenTemplateFactory, IDictionary<string, object>>();
        }

        /// <summary>
        /// Single fails the test when no export or more than one export carries the id; passing a
        /// null entity name leaves the host without a primary data source.
        /// </summary>
        private static DesignerHost Generate(string templateId, string screenName, string entityName)
        {
            var host = new DesignerHost(screenName, entityName);
            Factories().Single(factory => (string)factory.Metadata["TemplateId"] == templateId).Value.CreateScreenTemplate().Generate(host);
            return host;
        }

        /// <summary>
        /// The script column must match only its own formatted output, and the grid variants share
        /// the control value ejGrid while their RenderedList entries differ.
        /// </summary>
        [Theory]
        [InlineData("EJ.Web:GridTemplate", "ejGrid", "grid.ejGrid({ dataSource: contentItem.value.data })", "ejGrid")]
        [InlineData("EJ.Web:GridPagingTemplate", "ejGrid", "allowPaging: true", "ejGridPaging")]
        [InlineData("EJ.Web:GridSortingTemplate", "ejGrid", "allowSorting: true", "ejGridSorting")]
        [InlineData("EJ.Web:ScheduleTemplate", "ejSchedule", "schedule.ejSchedule({ appointmentSettings: { dataSource: contentItem.value.data } })", "ejSchedule")]
        [InlineData("EJ.Web:ScheduleMultipleResourceTemplate", "ejSchedule", "group: { resources: ['Owners'] }", "ejScheduleMultipleResource")]
        public void CollectionTemplateRendersThePrimaryCollection(string templateId, string control, string script, string rendered)
        {
            // For example, EJ.Web:GridPagingTemplate gives the screen name
            // GridPagingTemplateScreen, which no other test uses.
            string screenName = templateId.Substring("EJ.Web:".Length) + "Screen";
            DesignerHost host = Generate(templateId, screenName, "Product");

            // Expected tree: tab pages root, then one Details group named ProductList, then one
            // item bound to the Collection(Product) property that the host builds from the entity
            // name.
            ContentItem group = Assert.Single(host.ScreenTabPagesContentItem.ChildItems);
            Assert.Equal("ProductList", group.Name);
            Assert.Equal(ContentItemKind.Details, group.Kind);
            ContentItem item = Assert.Single(group.ChildItems);
            Assert.Equal("Product", item.Name);
            Assert.Equal("Collection(Product)", ((ScreenCollectionProperty)item.DataSource).PropertyType);
            Assert.Equal("EJ.Web:CollectionCustomControl", item.View);
            // The key joins control id and property name with a slash, as
            // DesignerHost.SetControlPropertyValue stores them.
            Assert.Equal(control, item.ControlPropertyValues["EJ.Web:CollectionCustomControl/Control"]);
            Assert.True(item.IsExpanded);
            // StartsWith checks that this item's render function is the first code the template
            // added.
            Assert.StartsWith("myapp." + screenName + ".Product_render = function (element, contentItem) {", host.CodeBehind);
            Assert.Contains(script, host.CodeBehind);
            // The key is screen name plus entity name, here GridPagingTemplateScreenProduct.
            Assert.Equal(rendered, RenderedList.items[screenName + "Product"]);
        }

        /// <summary>
        /// The report viewer item sits directly under the root as a CustomControl, with no data
        /// binding, and takes the entity name plus Report as its name.
        /// </summary>
        [Fact]
        public void ReportViewerNamesItsControlAfterTheEntity()
        {
            DesignerHost host = Generate("EJ.Web:ReportViewerTemplate", "InvoiceScreen", "Invoice");

            ContentItem item = Assert.Single(host.ScreenTabPagesContentItem.ChildItems);
            Assert.Equal("InvoiceReport", item.Name);
            Assert.Equal(ContentItemKind.CustomControl, item.Kind);
            Assert.Equal("EJ.Web:ScreenCustomControl", item.View);
            Assert.Empty(item.ChildItems);
            Assert.StartsWith("myapp.InvoiceScreen.InvoiceReport_render = function (element, contentItem) {", host.CodeBehind);
            Assert.Contains(".ejReportViewer({", host.CodeBehind);
            Assert.Equal("ejReportViewer", RenderedList.items["InvoiceScreenInvoice"]);
        }

        [Fact]
        public void ReportViewerFallsBackToGenericNamesWithoutPrimarySource()
        {
            // Without an entity the template falls back to the base name ReportViewerControl, so
            // the item is ReportViewerControlReport and the RenderedList key is
            // ReportScreenReportViewerControl.
            DesignerHost host = Generate("EJ.Web:ReportViewerTemplate", "ReportScreen", null);

            Assert.Equal("ReportViewerControlReport", Assert.Single(host.ScreenTabPagesContentItem.ChildItems).Name);
            Assert.StartsWith("myapp.ReportScreen.ReportViewerControlReport_render", host.CodeBehind);
            Assert.Equal("ejReportViewer", RenderedList.items["ReportScreenReportViewerControl"]);
        }

        [Theory]
        [InlineData("EJ.Web:GridTemplate")]
        [InlineData("EJ.Web:GridPagingTemplate")]
        [InlineData("EJ.Web:GridSortingTemplate")]
        [InlineData("EJ.Web:ScheduleTemplate")]
        [InlineData("EJ.Web:ScheduleMultipleResourceTemplate")]
        public void CollectionTemplateAddsNothingWithoutPrimarySource(string templateId)
        {
            // The Empty prefix keeps these names apart from those of the other tests, since the
            // RenderedList check below matches by prefix.
            string screenName = "Empty" + templateId;
            DesignerHost host = Generate(templateId, screenName, null);

            Assert.Empty(host.ScreenTabPagesContentItem.ChildItems);
            // The code-behind builder is never written to, so it stays exactly empty; a single
            // AppendLine would have added a line break.
            Assert.Equal(string.Empty, host.CodeBehind);
            Assert.DoesNotContain(RenderedList.items.Keys, key => key.StartsWith(screenName));
        }

        [Fact]
        public void RegeneratingAScreenOverwritesItsRenderedListEntry()
        {
            // All three generations share the key MeetingScreenMeeting, so each dictionary write
            // replaces the one before and only the last template's kind remains.
            Generate("EJ.Web:ScheduleTemplate", "MeetingScreen", "Meeting");
            Generate("EJ.Web:ScheduleMultipleResourceTemplate", "MeetingScreen", "Meeting");
            Generate("EJ.Web:ReportViewerTemplate", "MeetingScreen", "Meeting");

            Assert.Equal("ejReportViewer", Assert.Single(RenderedList.items, item => item.Key.StartsWith("MeetingScreen")).Value);
        }

        [Theory]
        [InlineData("EJ.Web:GridTemplate")]
        [InlineData("EJ.Web:GridPagingTemplate")]
        [InlineData("EJ.Web:GridSortingTemplate")]
        [InlineData("EJ.Web:ScheduleTemplate")]
        [InlineData("EJ.Web:ScheduleMultipleResourceTemplate")]
        [InlineData("EJ.Web:ReportViewerTemplate")]
        public void EachTemplateIdHasOneFactoryWhoseTemplateReportsIt(string templateId)
        {
            // Exactly one export may carry the id, and the template it creates must also expose
            // the metadata contract.
            var factory = Assert.Single(Factories(), export => (string)export.Metadata["TemplateId"] == templateId);
            var metadata = (IScreenTemplateMetadata)factory.Value.CreateScreenTemplate();

            Assert.Equal("MobileWeb", factory.Metadata["TargetPlatform"]);
            Assert.Equal(templateId, metadata.TemplateName);
            foreach (var icon in new[] { metadata.PreviewImage, metadata.SmallIcon })
            {
                // The resource path is the text after ;component/, found the same way
                // Program.IconSize finds it; GetManifestResourceStream returns null for a name
                // that is not in the manifest, which fails the assertion.
                string path = icon.OriginalString.Substring(icon.OriginalString.IndexOf(";component/") + ";component/".Length);
                Assert.NotNull(typeof(RenderedList).Assembly.GetManifestResourceStream(path));
            }
        }
    }
}
