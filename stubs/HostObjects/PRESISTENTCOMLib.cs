// Stand-in for the host program's COM classes (PRESISTENTCOMLib): the collection of persistent
// objects that the host's sets and look-ups hand out, numbered from 1.
using System.Collections.Generic;

namespace PRESISTENTCOMLib
{
    public class PsetItemCol : IPsetItemCol
    {
        private readonly List<ISharePersistObj> items = new List<ISharePersistObj>();

        public void Add(ISharePersistObj item)
        {
            items.Add(item);
        }

        public ISharePersistObj Item(int index)
        {
            return items[index - 1];
        }

        public int Count()
        {
            return items.Count;
        }
    }
}
