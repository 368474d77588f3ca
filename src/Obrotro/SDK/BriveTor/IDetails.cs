/*
 * Enums naming the filter field for application, application group, OS image and reporting
 * configuration lookups, plus an internal group-type enum. None of them has explicit values or XML
 * names, so members number from zero.
 */
using System.Collections.ObjectModel;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WebServices;

namespace Obrotro.SDK.BriveTor
{
    public enum ApplicationFilter
    {
        None,
        Name,
        Manufacturer
    }

    public enum ApplicationGroupFilter
    {
        None,
        Name
    }

    internal enum ApplicationGroupType
    {
        Middleware,
        Group,
        Collection,
        Suite
    }

    public enum OSImageFilter
    {
        None,
        Name
    }

    public enum ReportingConfigurationFilter
    {
        None,
        Identifier,
        Name
    }
}
