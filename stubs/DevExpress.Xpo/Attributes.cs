// Stand-in for DevExpress XPO (DevExpress.Xpo.dll): the mapping attributes the persistent
// classes carry. The object store reads Persistent, Key, Association, Aggregated, NonPersistent,
// PersistentAlias and DefaultMembersPersistence; Size, OptimisticLocking and MapInheritance
// describe SQL tables and are only kept.
using System;

namespace DevExpress.Xpo
{
	/// <summary>
	/// Marks a class (the table name) or a member (the column name) as stored. A marked member
	/// is stored whatever the class's DefaultMembersPersistence says.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property, Inherited = true)]
	public sealed class PersistentAttribute : Attribute
	{
		private readonly string MapTo_;
		public PersistentAttribute() { }
		public PersistentAttribute(string mapTo) { MapTo_ = mapTo; }
		public string MapTo { get { return MapTo_; } }
	}

	/// <summary>A member that is never stored.</summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property, Inherited = true)]
	public sealed class NonPersistentAttribute : Attribute
	{
	}

	/// <summary>
	/// A property that is not stored itself and stands for a stored member: criteria on the
	/// property name are evaluated on the member the expression names (e.g. "ObjectId_").
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, Inherited = true)]
	public sealed class PersistentAliasAttribute : Attribute
	{
		private readonly string AliasExpression_;
		public PersistentAliasAttribute(string aliasExpression) { AliasExpression_ = aliasExpression; }
		public string AliasExpression { get { return AliasExpression_; } }
	}

	/// <summary>Column size of a string member; kept only.</summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true)]
	public sealed class SizeAttribute : Attribute
	{
		private readonly int Size_;
		public SizeAttribute(int size) { Size_ = size; }
		public int Size { get { return Size_; } }
	}

	/// <summary>
	/// The key member. With autoGenerate an int key of 0 gets the next free number on the
	/// first save; other keys (key structs) are given by the caller and compared by value.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true)]
	public sealed class KeyAttribute : Attribute
	{
		private readonly bool AutoGenerate_;
		public KeyAttribute() { }
		public KeyAttribute(bool autoGenerate) { AutoGenerate_ = autoGenerate; }
		public bool AutoGenerate { get { return AutoGenerate_; } }
	}

	/// <summary>
	/// One end of a one-to-many association: on an XPCollection property (with the element
	/// type) the many end, on a reference member the one end (back-reference).
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true)]
	public sealed class AssociationAttribute : Attribute
	{
		private readonly string Name_;
		private readonly Type ElementType_;
		public AssociationAttribute(string name) { Name_ = name; }
		public AssociationAttribute(string name, Type elementType) { Name_ = name; ElementType_ = elementType; }
		public string Name { get { return Name_; } }
		public Type ElementType { get { return ElementType_; } }
	}

	/// <summary>
	/// The referenced object or the collection's objects belong to the owner: they are saved
	/// and deleted together with it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true)]
	public sealed class AggregatedAttribute : Attribute
	{
	}

	/// <summary>Optimistic locking field or switch; kept only.</summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public sealed class OptimisticLockingAttribute : Attribute
	{
		private readonly bool Enabled_ = true;
		private readonly string FieldName_;
		public OptimisticLockingAttribute(bool enabled) { Enabled_ = enabled; }
		public OptimisticLockingAttribute(string fieldName) { FieldName_ = fieldName; }
		public bool Enabled { get { return Enabled_; } }
		public string FieldName { get { return FieldName_; } }
	}

	/// <summary>How a class's table relates to its parent's; kept only.</summary>
	public enum MapInheritanceType
	{
		ParentTable,
		OwnTable
	}

	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class MapInheritanceAttribute : Attribute
	{
		private readonly MapInheritanceType MapType_;
		public MapInheritanceAttribute(MapInheritanceType mapType) { MapType_ = mapType; }
		public MapInheritanceType MapType { get { return MapType_; } }
	}

	/// <summary>
	/// Which members of a class are stored without a [Persistent] mark. Members marked
	/// [Persistent], [Key] or [Association] are always stored. OnlyDeclared, OnlyFields and Used
	/// (and a class without the attribute) also store public writable fields; the other values
	/// (OnlyDeclaredAsPersistent, PersistentAttribute, Persistent, OnlyExplicitMembers,
	/// PersistentProperties, None) store marked members only.
	/// </summary>
	public enum DefaultMembersPersistence
	{
		None,
		OnlyDeclared,
		OnlyDeclaredAsPersistent,
		OnlyExplicitMembers,
		OnlyFields,
		Persistent,
		PersistentAttribute,
		PersistentProperties,
		Used
	}

	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public sealed class DefaultMembersPersistenceAttribute : Attribute
	{
		private readonly DefaultMembersPersistence Persistence_;
		public DefaultMembersPersistenceAttribute(DefaultMembersPersistence persistence) { Persistence_ = persistence; }
		public DefaultMembersPersistence Persistence { get { return Persistence_; } }
	}
}
