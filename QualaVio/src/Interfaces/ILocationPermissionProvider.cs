/*
 * Declares one read-only string property, named in lower case, for implementers to expose.
 */
using System;

namespace QualaVio.Interfaces
{
    public interface ILocationPermissionProvider
    {
        String status { get; }
    }
}
