/*
 * Supplies a paged-grid screen template for mobile web. The exported factory returns a new
 * GridPagingTemplate, and that template's Generate fills in a screen built on a primary
 * collection. Generate adds a details group and a grid item bound to the collection that renders
 * ejGrid. It then appends formatted paging script as code-behind and records in
 * Editors.RenderedList which control the screen uses. The remaining properties only describe the
 * template to the designer.
 */
namespace EJ.Web.ScreenTemplates
{
    using Microsoft.LightSwitch.DesignTime;
    using Microsoft.LightSwitch.Designers.ScreenTemplates.Model;
    using Microsoft.LightSwitch.Model.Storage;
    using Microsoft.LightSwitch.Model;
    using System;
    using System.ComponentModel.Composition;

    /// <summary>
    /// The export lets MEF find this factory, and the attributes limit it to mobile web and
    /// register it under TemplateId as a root screen template.
    /// </summary>
    [Export(typeof(IScreenTemplateFactory))]
    [TargetPlatform("MobileWeb")]
    [Template(GridPagingTemplate.TemplateId, ScreenEditMode.RootScreen)]
    internal class GridPagingTemplateFactory : IScreenTemplateFactory
    {
        IScreenTemplate IScreenTemplateFactory.CreateScreenTemplate()
        {
            return new GridPagingTemplate();
        }
    }


    internal class GridPagingTemplate : IScreenTemplate, IScreenTemplateMetadata
    {
        internal const string TemplateId = "EJ.Web:GridPagingTemplate";

        /// <summary>
        /// Nothing is added when the screen has no primary data source. The cast throws if that
        /// source is not a collection property, and an element type that is not a named item makes
        /// the Name reads below fail.
        /// </summary>
        public void Generate(IScreenTemplateHost host)
        {
            var controlName = string.Empty;
            if (host.PrimaryDataSourceProperty != null)
            {
                ScreenCollectionProperty primaryDataSource = (ScreenCollectionProperty)host.PrimaryDataSourceProperty;
                ISequenceType primaryDataSourceElementType = host.FindGlobalModelItem<ISequenceType>(primaryDataSource.PropertyType);

                IDataType entityType = primaryDataSourceElementType.ElementType;
                // For an entity named Customer this gives CustomerList as the group's name.
                string propertyName = (entityType as INamedItem).Name + "List";

                ContentItem collectionGroup = host.AddContentItem(host.ScreenTabPagesContentItem, propertyName, ContentItemKind.Details);

                ContentItem grid = host.AddContentItem(collectionGroup, (entityType as INamedItem).Name, host.PrimaryDataSourceProperty);
                grid.View = "EJ.Web:CollectionCustomControl";
                host.SetControlPropertyValue(grid, "EJ.Web:CollectionCustomControl", "Control", "ejGrid");
                host.ExpandContentItem(grid);

                string code = EJ.Web.Resources.EJControlResource.ejGridPaging;
                // The paging script is a format string where {0} takes the screen name and {1} the
                // grid item's name; any literal braces in it must be doubled, or Format throws.
                host.AddScreenCodeBehind(string.Format(code, host.ScreenName, grid.Name));


                // For screen CustomerScreen and entity Customer the key is CustomerScreenCustomer.
                // A key already present gets its kind overwritten rather than added a second time.
                controlName = host.ScreenName + (entityType as INamedItem).Name;
                if (Editors.RenderedList.items.ContainsKey(controlName))
                    Editors.RenderedList.items[controlName] = "ejGridPaging";
                else
                    Editors.RenderedList.items.Add(controlName, "ejGridPaging");

            }
        }

        public string Description
        {
            get
            {
                return "GridPagingTemplate description";
            }
        }

        public string DisplayName
        {
            get
            {
                return "GridPaging Screen";
            }
        }

        public Uri PreviewImage
        {
            get
            {
                return new Uri("/EJ.Web.Design;component/Resources/ScreenTemplateImages/GridPagingTemplateLarge.png", UriKind.Relative);
            }
        }

        public RootDataSourceType RootDataSource
        {
            get
            {
                return RootDataSourceType.PrimaryDataSource;
            }
        }

        public string ScreenNameFormat
        {
            get
            {
                return "{0}GridPagingTemplate";
            }
        }

        public Uri SmallIcon
        {
            get
            {
                return new Uri("/EJ.Web.Design;component/Resources/ScreenTemplateImages/GridPagingTemplateSmall.png", UriKind.Relative);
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
                // Returns the same constant the factory's Template attribute registers, so the two
                // stay matched.
                return TemplateId;
            }
        }
    }
}
