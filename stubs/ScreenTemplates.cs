/*
 * Stand-in for the screen designer's SDK, which no registry serves: the screen template contracts
 * that the designer finds by MEF, with only the members that the templates in src/ use. The
 * Template attribute is MEF metadata, so a host reading the exports sees each template's id.
 */
namespace Microsoft.LightSwitch.Designers.ScreenTemplates.Model
{
    using Microsoft.LightSwitch.Model;
    using System;
    using System.ComponentModel.Composition;

    public enum RootDataSourceType
    {
        PrimaryDataSource
    }

    public enum ScreenEditMode
    {
        RootScreen
    }

    public interface IScreenTemplateFactory
    {
        IScreenTemplate CreateScreenTemplate();
    }

    public interface IScreenTemplate
    {
        void Generate(IScreenTemplateHost host);
    }

    public interface IScreenTemplateMetadata
    {
        string Description { get; }

        string DisplayName { get; }

        Uri PreviewImage { get; }

        RootDataSourceType RootDataSource { get; }

        string ScreenNameFormat { get; }

        Uri SmallIcon { get; }

        bool SupportsChildCollections { get; }

        string TemplateName { get; }
    }

    /// <summary>
    /// What a template asks of the designer while it generates a screen.
    /// </summary>
    public interface IScreenTemplateHost
    {
        object PrimaryDataSourceProperty { get; }

        string ScreenName { get; }

        ContentItem ScreenTabPagesContentItem { get; }

        T FindGlobalModelItem<T>(string id) where T : class;

        ContentItem AddContentItem(ContentItem parent, string name, ContentItemKind kind);

        ContentItem AddContentItem(ContentItem parent, string name, object dataSource);

        void SetControlPropertyValue(ContentItem item, string controlId, string propertyName, string value);

        void ExpandContentItem(ContentItem item);

        void AddScreenCodeBehind(string code);
    }

    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TemplateAttribute : Attribute
    {
        private readonly string templateId;

        public TemplateAttribute(string id)
        {
            templateId = id;
        }

        public TemplateAttribute(string id, ScreenEditMode mode)
            : this(id)
        {
        }

        public string TemplateId
        {
            get
            {
                return templateId;
            }
        }
    }
}
