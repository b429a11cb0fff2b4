/*
 * Supplies a sorted-grid screen template for mobile web, found through an exported MEF factory
 * that creates GridSortingTemplate. Given a primary collection, Generate nests a grid item inside
 * a new details group, binds it to that collection and sets it to render ejGrid. It adds the
 * sorting script with the screen and item names filled in, then records ejGridSorting for the
 * screen in Editors.RenderedList. Only the script resource and the recorded kind separate it from
 * the plain and paged grid templates.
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
    /// Registered under this class's TemplateId for the mobile web platform as a root screen
    /// template.
    /// </summary>
    [Export(typeof(IScreenTemplateFactory))]
    [TargetPlatform("MobileWeb")]
    [Template(GridSortingTemplate.TemplateId, ScreenEditMode.RootScreen)]
    internal class GridSortingTemplateFactory : IScreenTemplateFactory
    {
        IScreenTemplate IScreenTemplateFactory.CreateScreenTemplate()
        {
            return new GridSortingTemplate();
        }
    }


    internal class GridSortingTemplate : IScreenTemplate, IScreenTemplateMetadata
    {
        internal const string TemplateId = "EJ.Web:GridSortingTemplate";

        /// <summary>
        /// Without a primary data source the method returns having changed nothing. A source that
        /// is not a collection property makes the cast throw.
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

                // The details group goes under the screen's tab pages, and the grid below is
                // nested inside it rather than placed at the top level.
                ContentItem collectionGroup = host.AddContentItem(host.ScreenTabPagesContentItem, propertyName, ContentItemKind.Details);

                ContentItem grid = host.AddContentItem(collectionGroup, (entityType as INamedItem).Name, host.PrimaryDataSourceProperty);
                grid.View = "EJ.Web:CollectionCustomControl";
                host.SetControlPropertyValue(grid, "EJ.Web:CollectionCustomControl", "Control", "ejGrid");
                host.ExpandContentItem(grid);

                string code = EJ.Web.Resources.EJControlResource.ejGridSorting;
                // Placeholders {0} and {1} in the resource receive the screen name and the grid
                // item's name, and literal braces in the script need doubling for Format to
                // succeed.
                host.AddScreenCodeBehind(string.Format(code, host.ScreenName, grid.Name));

                // Entity Order on screen OrderScreen gives the key OrderScreenOrder. Rerunning for
                // the same key replaces its value, because the check steers it away from Add.
                controlName = host.ScreenName + (entityType as INamedItem).Name;
                if (Editors.RenderedList.items.ContainsKey(controlName))
                    Editors.RenderedList.items[controlName] = "ejGridSorting";
                else
                    Editors.RenderedList.items.Add(controlName, "ejGridSorting");
            }
        }

        public string Description
        {
            get
            {
                return "GridSortingTemplate description";
            }
        }

        public string DisplayName
        {
            get
            {
                return "GridSorting Screen";
            }
        }

        public Uri PreviewImage
        {
            get
            {
                return new Uri("/EJ.Web.Design;component/Resources/ScreenTemplateImages/GridSortingTemplateLarge.png", UriKind.Relative);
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
                return "{0}GridSortingTemplate";
            }
        }

        public Uri SmallIcon
        {
            get
            {
                return new Uri("/EJ.Web.Design;component/Resources/ScreenTemplateImages/GridSortingTemplateSmall.png", UriKind.Relative);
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
                // Matches the TemplateId used in the factory's Template attribute.
                return TemplateId;
            }
        }
    }
}
