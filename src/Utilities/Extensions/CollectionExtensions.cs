using System.Collections.Generic;

namespace DeepL.Utilities.Extensions
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Adds the item unless the collection already holds an equal one.
        /// </summary>
        public static void AddDistinct<T>(this ICollection<T> collection, T item)
        {
            if (!collection.Contains(item))
            {
                collection.Add(item);
            }
        }
    }
}
