/*
 * Code-analysis markers: they carry no behaviour and are read only by analysis tools.
 */
using System;

namespace Brarovo.Framework.Attributes.JetBrains
{
    /// <summary>The return value of the method must be used by its caller.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ResultNotIgnoredAttribute : Attribute { }

    /// <summary>The value is never null.</summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Method | AttributeTargets.ReturnValue)]
    public sealed class NotNullAttribute : Attribute { }

    /// <summary>An instance of the class is meant to be created once and used for one operation.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreatedOnceAttribute : Attribute { }
}
