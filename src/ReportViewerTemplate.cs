/*
 * Supplies a report viewer screen template for mobile web, created by an exported MEF factory.
 * Generate works with or without a primary data source. It uses the entity's name when a source
 * exists and generic names otherwise. It adds a custom control item straight under the tab pages
 * with no grid or data binding, appends the formatted report viewer script, and records
 * ejReportViewer in Editors.RenderedList.
 */
namespace EJ.Web.ScreenTemplates
{
    using Microsoft.LightSwitch.DesignTime;
    using Microsoft.LightSwitch.Designers.ScreenTemplates.Model;
    using Microsoft.LightSwitch.Model.Storage;
    using Microsoft.LightSwitch.Model;
    using System;
    using System.ComponentModel.Composition;

    [Export(typeof(IScreenTemplateFactory))]
    [TargetPlatform("MobileWeb")]
    [Template(ReportViewerTemplate.TemplateId, ScreenEditMode.RootScreen)]
    internal class ReportViewerTemplateFactory : IScreenTemplateFactory
    {
        IScreenTemplate IScreenTemplateFactory.CreateScreenTemplate()
        {
            return new ReportViewerTemplate();
        }
    }


    internal class ReportViewerTemplate : IScreenTemplate, IScreenTemplateMetadata
    {
        internal const string TemplateId = "EJ.Web:ReportViewerTemplate";

        public void Generate(IScreenTemplateHost host)
        {
            var controlName = string.Empty;
            // Casting a null primary source gives null, so the fallback names below are used; a
            // source that is not a collection property makes the cast throw.
            ScreenCollectionProperty primaryDataSource = (ScreenCollectionProperty)host.PrimaryDataSourceProperty;

            IDataType entityType = null;
            if (primaryDataSource != null)
            {
                ISequenceType primaryDataSourceElementType = host.FindGlobalModelItem<ISequenceType>(primaryDataSource.PropertyType);
                entityType = primaryDataSourceElementType.ElementType;
            }

            // Entity Invoice gives InvoiceReport, and with no entity the name is
            // ReportViewerControlReport.
            string customControlName = (entityType != null ? (entityType as INamedItem).Name + "Report" : "ReportViewerControlReport");

            // Unlike the grid and schedule templates, this adds one custom control item with no
            // details group and no bound collection.
            ContentItem customControl = host.AddContentItem(host.ScreenTabPagesContentItem, customControlName, ContentItemKind.CustomControl);

            customControl.View = "EJ.Web:ScreenCustomControl";

            string code = EJ.Web.Resources.EJControlResource.ejReportViewer;
            // Braces in the report script must be doubled, since Format fills {0} with the screen
            // name and {1} with the custom control item's name.
            host.AddScreenCodeBehind(string.Format(code, host.ScreenName, customControl.Name));

            string entityName = (entityType != null ? (entityType as INamedItem).Name : "ReportViewerControl");
            // With no entity on screen ReportScreen the key is ReportScreenReportViewerControl.
            // With entity Invoice on screen InvoiceScreen it is InvoiceScreenInvoice.
            controlName = host.ScreenName + entityName;

            // A key already recorded is overwritten with ejReportViewer instead of being added
            // again.
            if (Editors.RenderedList.items.ContainsKey(controlName))
                Editors.RenderedList.items[controlName] = "ejReportViewer";
            else
                Editors.RenderedList.items.Add(controlName, "ejReportViewer");
        }

        public string Description
        {
            get
            {
                return "ReportViewerTemplate description";
            }
        }

        public string DisplayName
        {
            get
            {
                return "ReportViewerTemplate";
            }
        }

        public Uri PreviewImage
        {
            get
            {
                return new Uri("/EJ.Web.Design;component/Resources/ScreenTemplateImages/ReportViewerTemplateLarge.png", UriKind.Relative);
            }
        }

        public RootDataSourceType RootDataSource
        {
            get
            {
                // Generate still copes with a missing primary source by falling back to the
                // generic names.
                return RootDataSourceType.PrimaryDataSource;
            }
        }

        public string ScreenNameFormat
        {
            get
            {
                return "{0}ReportViewerTemplate";
            }
        }

        public Uri SmallIcon
        {
            get
            {
                return new Uri("/EJ.Web.Design;component/Resources/ScreenTemplateImages/ReportViewerTemplateSmall.png", UriKind.Relative);
            }
        }

        public bool SupportsChildCollections
        {
            get
            {
                return true;
            }
        }

        public string TemplateName
        {
            get
            {
                return TemplateId;
            }
        }
    }
}
