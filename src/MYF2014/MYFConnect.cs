/*
 * Declares an internal class whose only member is an empty public constructor.
 */
using System.Data.OleDb;

namespace MYF2014
{
    class MYFConnect
    {
        public MYFConnect()
        {
        }
    }
}
