/*
 * Pairs a CDateCurrent with a dataset and exposes the date and current flag by forwarding to the
 * wrapped object. The dataset can be given directly or by id; in the id case the setter fetches it
 * from App.Db.Caches.
 */
using System;
using DbObjects;
using static Raldevel.App;

namespace Raldevel
{
    public class CDateDataset
    {
        /// <summary>
        /// DateCurrent is not assigned first, so these writes go through the getter and land on a
        /// freshly created CDateCurrent.
        /// </summary>
        public CDateDataset(DateTime date, bool isCurrent, CDataset dataset)
        {
            DateCurrent.Date = date;
            DateCurrent.IsCurrent = isCurrent;
            Dataset = dataset;
        }
        /// <summary>
        /// new CDateCurrent(date) leaves IsCurrent false, so this path never starts as current.
        /// </summary>
        public CDateDataset(DateTime date, int datasetId) : this(new CDateCurrent(date), datasetId) { }
        public CDateDataset() : this(DateTime.Today) { }
        public CDateDataset(DateTime date) : this(date, 0) { }
        public CDateDataset(CDateCurrent date, int datasetId)
        {
            DateCurrent = date;

            DatasetId = datasetId;
        }
        public CDateDataset(CDateCurrent date) : this(date, 0) { }

        private CDateCurrent DateCurrent_;
        public CDateCurrent DateCurrent
        {
            get
            {
                // Created on first access so Date and IsCurrent always have an object to forward
                // to; a new one starts as current.
                if (DateCurrent_ == null)
                    DateCurrent_ = new CDateCurrent();
                return DateCurrent_;
            }
            set
            {
                DateCurrent_ = value;
            }
        }
        public DateTime Date
        {
            get { return DateCurrent.Date; }
            set { DateCurrent.Date = value; }
        }
        public bool IsCurrent
        {
            get { return DateCurrent.IsCurrent; }
            set { DateCurrent.IsCurrent = value; }
        }

        CDataset Dataset_;
        public int DatasetId
        {
            // Reads the id of whichever dataset was stored last, whether it was set by id or by
            // object.
            get { return Dataset_.Id; }
            set { Dataset_ = App.Db.Caches.GetDataset(value); }
        }

        public CDataset Dataset
        {
            get { return Dataset_; }
            set { Dataset_ = value; }
        }
    }
}
