/*
 * Marks a class with one string name, which can be set in the constructor or changed later through
 * the property.
 */
using System;

namespace DbCollection {
    [AttributeUsage(AttributeTargets.Class)]
    public class OwnerNameAttribute : Attribute {
        string Name_;
        public OwnerNameAttribute(string name) {
            // The name is stored as given, and null or empty values are accepted.
            Name = name;
        }
        public string Name {
            get { return Name_; }
            set { Name_ = value; }
        }
    }
}
