/*
 * Stand-in for the screen designer's SDK, which no registry serves: the model types that the
 * templates read, and the content items of a screen. A content item also keeps what the designer
 * host did to it (its kind or bound property, children, control property values, expansion), so
 * that the result of a template can be read back.
 */
namespace Microsoft.LightSwitch.Model
{
    using System.Collections.Generic;

    public interface INamedItem
    {
        string Name { get; }
    }

    public interface IDataType
    {
    }

    public interface ISequenceType : IDataType
    {
        IDataType ElementType { get; }
    }

    public enum ContentItemKind
    {
        Details,
        CustomControl
    }

    public class ContentItem
    {
        private readonly string name;
        private readonly ContentItemKind? kind;
        private readonly object dataSource;
        private readonly List<ContentItem> childItems = new List<ContentItem>();
        private readonly Dictionary<string, string> controlPropertyValues = new Dictionary<string, string>();

        /// <summary>
        /// An item has a kind, or is bound to a screen property as its data source; the root of
        /// the tab pages has neither.
        /// </summary>
        public ContentItem(string name, ContentItemKind? kind, object dataSource)
        {
            this.name = name;
            this.kind = kind;
            this.dataSource = dataSource;
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public string View { get; set; }

        public ContentItemKind? Kind
        {
            get
            {
                return kind;
            }
        }

        public object DataSource
        {
            get
            {
                return dataSource;
            }
        }

        public IList<ContentItem> ChildItems
        {
            get
            {
                return childItems;
            }
        }

        /// <summary>
        /// Keyed by control id and property name, as "EJ.Web:CollectionCustomControl/Control".
        /// </summary>
        public IDictionary<string, string> ControlPropertyValues
        {
            get
            {
                return controlPropertyValues;
            }
        }

        public bool IsExpanded { get; set; }
    }
}

namespace Microsoft.LightSwitch.Model.Storage
{
    /// <summary>
    /// A screen property holding a collection; PropertyType is the id of its sequence type in the
    /// global model.
    /// </summary>
    public class ScreenCollectionProperty
    {
        private readonly string propertyType;

        public ScreenCollectionProperty(string propertyType)
        {
            this.propertyType = propertyType;
        }

        public string PropertyType
        {
            get
            {
                return propertyType;
            }
        }
    }
}
