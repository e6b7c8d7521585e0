using System;

// ReSharper disable once CheckNamespace

namespace Onkruiden.Core.Annotations
{
    /// <summary>
    /// The value that a checked condition argument is expected to have.
    /// </summary>
    public enum AssertionConditionType
    {
        /// <summary>Indicates that the condition parameter must be true</summary>
        IS_TRUE = 0,
        /// <summary>Indicates that the condition parameter must be false</summary>
        IS_FALSE = 1,
        /// <summary>Indicates that the condition parameter must be null</summary>
        IS_NULL = 2,
        /// <summary>Indicates that the condition parameter must not be null</summary>
        IS_NOT_NULL = 3,
    }

    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Default combines Access, Assign and InstantiatedWithFixedConstructorSignature, giving
        /// the value 7.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        /// <summary>Only entity marked with attribute considered used</summary>
        Access = 1,
        /// <summary>Indicates implicit assignment to a member</summary>
        Assign = 2,
        /// <summary>
        /// Indicates implicit instantiation of a type with fixed constructor signature.
        /// That means any unused constructor parameters won't be reported as such.
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,
        /// <summary>Indicates implicit instantiation of a type</summary>
        InstantiatedNoFixedConstructorSignature = 8,
    }

    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Default is declared before Itself but equals it, with value 1.
        /// </summary>
        Default = Itself,
        Itself = 1,
        /// <summary>Members of entity marked with attribute are considered used</summary>
        Members = 2,
        /// <summary>Entity marked with attribute and all its members considered used</summary>
        WithMembers = Itself | Members
    }

    /// <summary>
    /// Describes what to expect while enumerating collection accessed by multiple threads
    /// </summary>
    [Flags]
    public enum CollectionAccessType
    {
        /// <summary>
        /// UpdatedContent is 6, so it also carries the ModifyExistingContent bit. A flag test for
        /// ModifyExistingContent is true for both values.
        /// </summary>
        None = 0,
        /// <summary>No special operation needed</summary>
        Read = 1,
        /// <summary>Collection content is modified without changing content of any of the entries</summary>
        ModifyExistingContent = 2,
        /// <summary>Collection content is modified and some or all entries are replaced or some new are added</summary>
        UpdatedContent = ModifyExistingContent | 4
    }
}
