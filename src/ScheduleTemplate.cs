/*
 * Supplies a single-resource schedule screen template for mobile web, created by an exported MEF
 * factory. When the screen has a primary collection, Generate adds a details group named after the
 * entity plus List. It places an item in that group that binds to the collection and renders
 * ejSchedule, and appends the schedule script with the screen and item names filled in. It then
 * records ejSchedule for the screen-and-entity key in Editors.RenderedList.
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
    /// Registered for mobile web under ScheduleTemplate.TemplateId.
    /// </summary>
    [Export(typeof(IScreenTemplateFactory))]
    [TargetPlatform("MobileWeb")]
    [Template(ScheduleTemplate.TemplateId)]
    internal class ScheduleTemplateFactory : IScreenTemplateFactory
    {
        IScreenTemplate IScreenTemplateFactory.CreateScreenTemplate()
        {
            return new ScheduleTemplate();
        }
    }


    internal class ScheduleTemplate : IScreenTemplate, IScreenTemplateMetadata
    {
        internal const string TemplateId = "EJ.Web:ScheduleTemplate";

        /// <summary>
        /// With no primary data source nothing is generated. A non-collection source makes the cast
        /// throw, and an element type that is not a named item fails at the Name reads.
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

                // The item takes the entity's name, for example Event, and is bound to the primary
                // data source.
                ContentItem schedule = host.AddContentItem(collectionGroup, (entityType as INamedItem).Name, host.PrimaryDataSourceProperty);
                schedule.View = "EJ.Web:CollectionCustomControl";
                host.SetControlPropertyValue(schedule, "EJ.Web:CollectionCustomControl", "Control", "ejSchedule");
                host.ExpandContentItem(schedule);

                string code = EJ.Web.Resources.EJControlResource.ejSchedule;
                // Format fills {0} with the screen name and {1} with the item name, so braces
                // meant literally in the script resource must be doubled.
                host.AddScreenCodeBehind(string.Format(code, host.ScreenName, schedule.Name));

                // EventScreen and entity Event give the key EventScreenEvent. An existing entry
                // for it is overwritten with ejSchedule instead of being added again.
                controlName = host.ScreenName + (entityType as INamedItem).Name;
                if (Editors.RenderedList.items.ContainsKey(controlName))
                    Editors.RenderedList.items[controlName] = "ejSchedule";
                else
                    Editors.RenderedList.items.Add(controlName, "ejSchedule");

            }
        }

        public string Description
        {
            get
            {
                return "ScheduleTemplate description";
            }
        }

        public string DisplayName
        {
            get
            {
                return "Schedule Screen";
            }
        }

        public Uri PreviewImage
        {
            get
            {
                return new Uri("/EJ.Web.Design;component/Resources/ScreenTemplateImages/ScheduleTemplateLarge.png", UriKind.Relative);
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
                return "{0}ScheduleTemplate";
            }
        }

        public Uri SmallIcon
        {
            get
            {
                return new Uri("/EJ.Web.Design;component/Resources/ScreenTemplateImages/ScheduleTemplateSmall.png", UriKind.Relative);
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
                // Matches the TemplateId named in the factory's Template attribute.
                return TemplateId;
            }
        }
    }
}
