using System;

namespace Raldevel
{
    public class CAssemblyInfo
    {
        private string Name_;
        private string Description_;
        private string CompanyName_;
        private int YearReleased_;

        public CAssemblyInfo(string name, string description, string companyName, int yearReleased)
        {
            Name = name;
            Description = description;
            CompanyName = companyName;
            YearReleased = yearReleased;
        }

        public string Name { get { return Name_; } set { Name_ = value; } }

        public string Description { get { return Description_; } set { Description_ = value; } }

        public string CompanyName { get { return CompanyName_; } set { CompanyName_ = value; } }

        public int YearReleased { get { return YearReleased_; } set { YearReleased_ = value; } }

        public string CopyrightText
        {
            get
            {
                string out_ = String.Format("Copyright © {0} {1}", YearReleased, CompanyName);
                return out_;
            }
        }
    }
}
