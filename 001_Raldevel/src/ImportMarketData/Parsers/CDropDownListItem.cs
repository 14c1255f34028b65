namespace ImportMarketData.Parsers
{
    /// <summary>
    /// One option of a drop-down list: the text shown (Name) and the value sent (Value). Two items
    /// are equal when both match.
    /// </summary>
    public class CDropDownListItem
    {
        private string Name_ = "";
        private string Value_ = "";

        public CDropDownListItem()
        {
        }

        public CDropDownListItem(string name, string value)
        {
            Name_ = name;
            Value_ = value;
        }

        public string Name
        {
            get { return Name_; }
            set { Name_ = value; }
        }

        public string Value
        {
            get { return Value_; }
            set { Value_ = value; }
        }

        public override bool Equals(object obj)
        {
            CDropDownListItem item = obj as CDropDownListItem;
            return item != null && item.Name == Name && item.Value == Value;
        }

        public override int GetHashCode()
        {
            return (Name == null ? 0 : Name.GetHashCode()) ^ (Value == null ? 0 : Value.GetHashCode());
        }

        /// <summary>
        /// The name is what a list shows.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
