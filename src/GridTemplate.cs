/*
 * Supplies the basic grid screen template for mobile web: an exported MEF factory hands out
 * GridTemplate objects whose Generate builds the screen. When a primary collection exists,
 * Generate adds a details group named after the entity plus List. Inside it goes an item bound to
 * the collection, rendered as ejGrid and expanded. The plain grid script is then formatted into
 * the code-behind, and ejGrid is recorded for the screen-and-entity key in Editors.RenderedList.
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
    /// The Template attribute ties this factory to GridTemplate.TemplateId as a root screen for
    /// mobile web.
    /// </summary>
    [Export(typeof(IScreenTemplateFactory))]
    [TargetPlatform("MobileWeb")]
    [Template(GridTemplate.TemplateId, ScreenEditMode.RootScreen)]
    internal class GridTemplateFactory : IScreenTemplateFactory
    {
        IScreenTemplate IScreenTemplateFactory.CreateScreenTemplate()
        {
            return new GridTemplate();
        }
    }


    internal class GridTemplate : IScreenTemplate, IScreenTemplateMetadata
    {
        internal const string TemplateId = "EJ.Web:GridTemplate";

        /// <summary>
        /// A screen with no primary data source gets no content; a primary source of any other kind
        /// than a collection property makes the cast throw.
        /// </summary>
        public void Generate(IScreenTemplateHost host)
        {
            var controlName = string.Empty;
            if (host.PrimaryDataSourceProperty != null)
            {
                ScreenCollectionProperty primaryDataSource = (ScreenCollectionProperty)host.PrimaryDataSourceProperty;
                ISequenceType primaryDataSourceElementType = host.FindGlobalModelItem<ISequenceType>(primaryDataSource.PropertyType);

                IDataType entityType = primaryDataSourceElementType.ElementType;
                string propertyName = (entityType as INamedItem).Name + "List";

                ContentItem collectionGroup = host.AddContentItem(host.ScreenTabPagesContentItem, propertyName, ContentItemKind.Details);

                // The item is named after the entity, for example Product, and binds directly to
                // the primary data source property.
                ContentItem grid = host.AddContentItem(collectionGroup, (entityType as INamedItem).Name, host.PrimaryDataSourceProperty);
                grid.View = "EJ.Web:CollectionCustomControl";
                host.SetControlPropertyValue(grid, "EJ.Web:CollectionCustomControl", "Control", "ejGrid");
                // The item is expanded after its view and Control value are set, so the host can
                // fill in its child items.
                host.ExpandContentItem(grid);

                string code = EJ.Web.Resources.EJControlResource.ejGrid;
                // Format inserts the screen name as {0} and the grid item name as {1}, so
                // unescaped braces in the script resource make it throw.
                host.AddScreenCodeBehind(string.Format(code, host.ScreenName, grid.Name));

                // ProductScreen and entity Product produce key ProductScreenProduct; an existing
                // entry for that key is overwritten with ejGrid.
                controlName = host.ScreenName + (entityType as INamedItem).Name;
                if (Editors.RenderedList.items.ContainsKey(controlName))
                    Editors.RenderedList.items[controlName] = "ejGrid";
                else
                    Editors.RenderedList.items.Add(controlName, "ejGrid");
            }
        }

        public string Description
        {
            get
            {
                return "GridTemplate description";
            }
        }

        public string DisplayName
        {
            get
            {
                return "Grid Screen";
            }
        }

        public Uri PreviewImage
        {
            get
            {
                return new Uri("/EJ.Web.Design;component/Resources/ScreenTemplateImages/GridTemplateLarge.png", UriKind.Relative);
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
                return "{0}GridTemplate";
            }
        }

        public Uri SmallIcon
        {
            get
            {
                return new Uri("/EJ.Web.Design;component/Resources/ScreenTemplateImages/GridTemplateSmall.png", UriKind.Relative);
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
