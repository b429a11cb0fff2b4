/*
 * Supplies a multiple-resource schedule screen template for mobile web through an exported MEF
 * factory. Generate needs a primary collection, and without one it adds nothing. It adds a details
 * group named after the entity plus List. In that group it places an item bound to the collection
 * that renders ejSchedule. It then formats the multiple-resource schedule script into the
 * code-behind and records ejScheduleMultipleResource for the screen-and-entity key in
 * Editors.RenderedList.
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
    /// Exported through MEF for the mobile web platform so the designer can create this template.
    /// </summary>
    [Export(typeof(IScreenTemplateFactory))]
    [TargetPlatform("MobileWeb")]
    [Template(ScheduleMultipleResourceTemplate.TemplateId)]
    internal class ScheduleMultipleResourceTemplateFactory : IScreenTemplateFactory
    {
        IScreenTemplate IScreenTemplateFactory.CreateScreenTemplate()
        {
            return new ScheduleMultipleResourceTemplate();
        }
    }

    internal class ScheduleMultipleResourceTemplate : IScreenTemplate, IScreenTemplateMetadata
    {
        internal const string TemplateId = "EJ.Web:ScheduleMultipleResourceTemplate";

        /// <summary>
        /// The cast expects the primary source to be a collection property and throws otherwise,
        /// and a null source skips all generation.
        /// </summary>
        public void Generate(IScreenTemplateHost host)
        {
            var controlName = string.Empty;
            if (host.PrimaryDataSourceProperty != null)
            {
                ScreenCollectionProperty primaryDataSource = (ScreenCollectionProperty)host.PrimaryDataSourceProperty;
                ISequenceType primaryDataSourceElementType = host.FindGlobalModelItem<ISequenceType>(primaryDataSource.PropertyType);

                IDataType entityType = primaryDataSourceElementType.ElementType;
                // An entity named Room gives RoomList as the group name.
                string propertyName = (entityType as INamedItem).Name + "List";

                ContentItem collectionGroup = host.AddContentItem(host.ScreenTabPagesContentItem, propertyName, ContentItemKind.Details);

                ContentItem schedule = host.AddContentItem(collectionGroup, (entityType as INamedItem).Name, host.PrimaryDataSourceProperty);
                schedule.View = "EJ.Web:CollectionCustomControl";
                // The control value is ejSchedule, the same as the single-resource schedule. Here
                // the two differ only in the script resource added next and in the kind recorded
                // afterwards.
                host.SetControlPropertyValue(schedule, "EJ.Web:CollectionCustomControl", "Control", "ejSchedule");
                host.ExpandContentItem(schedule);

                string code = EJ.Web.Resources.EJControlResource.ejScheduleMultipleResource;
                // The resource must be a valid format string, with {0} for the screen name and {1}
                // for the item name and any literal braces doubled.
                host.AddScreenCodeBehind(string.Format(code, host.ScreenName, schedule.Name));

                // Screen RoomScreen and entity Room give key RoomScreenRoom. Because both schedule
                // templates build keys the same way, the last template generated for that screen
                // and entity decides the stored kind.
                controlName = host.ScreenName + (entityType as INamedItem).Name;
                if (Editors.RenderedList.items.ContainsKey(controlName))
                    Editors.RenderedList.items[controlName] = "ejScheduleMultipleResource";
                else
                    Editors.RenderedList.items.Add(controlName, "ejScheduleMultipleResource");
            }
        }

        public string Description
        {
            get
            {
                return "ScheduleMultipleResourceTemplate description";
            }
        }

        public string DisplayName
        {
            get
            {
                return "Schedule MultipleResource";
            }
        }

        public Uri PreviewImage
        {
            get
            {
                return new Uri("/EJ.Web.Design;component/Resources/ScreenTemplateImages/ScheduleMultipleResourceTemplateLarge.png", UriKind.Relative);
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
                return "{0}ScheduleMultipleResourceTemplate";
            }
        }

        public Uri SmallIcon
        {
            get
            {
                return new Uri("/EJ.Web.Design;component/Resources/ScreenTemplateImages/ScheduleMultipleResourceTemplateSmall.png", UriKind.Relative);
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
