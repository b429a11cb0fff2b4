/*
 * Stand-in for the screen designer's SDK, which no registry serves: the MEF metadata attribute
 * that names the platform an exported template is for.
 */
namespace Microsoft.LightSwitch.DesignTime
{
    using System;
    using System.ComponentModel.Composition;

    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TargetPlatformAttribute : Attribute
    {
        private readonly string targetPlatform;

        public TargetPlatformAttribute(string platform)
        {
            targetPlatform = platform;
        }

        public string TargetPlatform
        {
            get
            {
                return targetPlatform;
            }
        }
    }
}
