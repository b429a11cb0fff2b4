/*
 * Stand-in for the screen designer, the program that loads the templates: an IScreenTemplateHost
 * over a small in-memory screen and model. The screen has a name and, when an entity is named, a
 * primary collection property over that entity type, whose sequence type is a global model item.
 * Content items are added in a tree under the tab pages item, and the control property values,
 * the expanded items and the code-behind are kept as a template sets them.
 */
namespace Stubs
{
    using Microsoft.LightSwitch.Designers.ScreenTemplates.Model;
    using Microsoft.LightSwitch.Model;
    using Microsoft.LightSwitch.Model.Storage;
    using System.Collections.Generic;
    using System.Text;

    public class DesignerHost : IScreenTemplateHost
    {
        private readonly string screenName;
        private readonly object primaryDataSourceProperty;
        private readonly ContentItem screenTabPagesContentItem = new ContentItem("TabPages", null, null);
        private readonly Dictionary<string, object> globalModelItems = new Dictionary<string, object>();
        private readonly StringBuilder codeBehind = new StringBuilder();

        /// <summary>
        /// With no entity name the screen has no primary data source.
        /// </summary>
        public DesignerHost(string screenName, string entityName)
        {
            this.screenName = screenName;
            if (entityName != null)
            {
                string sequenceId = "Collection(" + entityName + ")";
                globalModelItems.Add(sequenceId, new SequenceType(new EntityType(entityName)));
                primaryDataSourceProperty = new ScreenCollectionProperty(sequenceId);
            }
        }

        public object PrimaryDataSourceProperty
        {
            get
            {
                return primaryDataSourceProperty;
            }
        }

        public string ScreenName
        {
            get
            {
                return screenName;
            }
        }

        public ContentItem ScreenTabPagesContentItem
        {
            get
            {
                return screenTabPagesContentItem;
            }
        }

        public string CodeBehind
        {
            get
            {
                return codeBehind.ToString();
            }
        }

        public T FindGlobalModelItem<T>(string id) where T : class
        {
            object item;
            return globalModelItems.TryGetValue(id, out item) ? item as T : null;
        }

        public ContentItem AddContentItem(ContentItem parent, string name, ContentItemKind kind)
        {
            return AddChild(parent, new ContentItem(name, kind, null));
        }

        public ContentItem AddContentItem(ContentItem parent, string name, object dataSource)
        {
            return AddChild(parent, new ContentItem(name, null, dataSource));
        }

        public void SetControlPropertyValue(ContentItem item, string controlId, string propertyName, string value)
        {
            item.ControlPropertyValues[controlId + "/" + propertyName] = value;
        }

        public void ExpandContentItem(ContentItem item)
        {
            item.IsExpanded = true;
        }

        public void AddScreenCodeBehind(string code)
        {
            codeBehind.AppendLine(code);
        }

        private static ContentItem AddChild(ContentItem parent, ContentItem child)
        {
            parent.ChildItems.Add(child);
            return child;
        }
    }

    internal class EntityType : IDataType, INamedItem
    {
        private readonly string name;

        public EntityType(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get
            {
                return name;
            }
        }
    }

    internal class SequenceType : ISequenceType
    {
        private readonly IDataType elementType;

        public SequenceType(IDataType elementType)
        {
            this.elementType = elementType;
        }

        public IDataType ElementType
        {
            get
            {
                return elementType;
            }
        }
    }
}
