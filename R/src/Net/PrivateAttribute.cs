/*
 * Declares a data-free marker attribute that applies once per field and is inherited.
 */
using System;

namespace R.Net
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class PrivateAttribute : Attribute
    {

    }
}
