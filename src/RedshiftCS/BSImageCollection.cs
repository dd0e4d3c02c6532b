using System;

namespace RedshiftCS
{
    /// <summary>
    /// A collection of BSImage objects.
    /// </summary>
    [Serializable]
    public class BSImageCollection :
        System.Collections.CollectionBase
    {

        /// <summary>
        /// Initializes a new instance of the collection.
        /// </summary>
        public BSImageCollection()
        {

        }

        /// <summary>
        /// Initializes a new instance of the collection.
        /// </summary>
        public BSImageCollection(BSImageCollection val)
        {
            // Items are appended in the other collection's order. A null argument throws inside
            // AddRange.
            this.AddRange(val);
        }

        /// <summary>
        /// Items are appended in array order.
        /// </summary>
        public BSImageCollection(BSImage[] val)
        {
            this.AddRange(val);
        }

        /// <summary>
        /// Files are named basename + position + ext in enumeration order. For example, "img" and
        /// ".png" give "img0.png", "img1.png" and so on.
        /// </summary>
        public void Export(string basename, string ext)
        {
            int cnt = 0;
            foreach (BSImage b in this)
            {
                b.ExportImage(basename + (cnt++) + ext);
            }
        }

        /// <summary>
        /// Keeps the first of each group that == treats as equal and drops the later ones.
        /// Survivors keep their relative order. The pairwise compare grows with the square of
        /// Count.
        /// </summary>
        public void DeleteIdenticalImages()
        {
            // Copying to an array first lets entries be nulled during the compare without touching
            // the list.
            BSImage[] l = new BSImage[this.Count];
            int cnt = 0;
            foreach (BSImage b in this)
            {
                l[cnt++] = b;
            }

            for (int n = 0; n < l.Length - 1; n++)
            {
                for (int f = n + 1; f < l.Length; f++)
                {
                    // The null checks skip entries already dropped as duplicates of an earlier
                    // item.
                    if (l[n] != null && l[f] != null)
                        if (l[n] == l[f])
                            l[f] = null;
                }
            }
            // The list is rebuilt from the survivors, so later items move to lower indexes.
            this.Clear();
            foreach (BSImage x in l)
            {
                if (x != null)
                    this.Add(x);
            }
        }

        /// <summary>
        /// Gets or sets the item at the specified index.
        /// </summary>
        /// <value>The <see cref="BSImage"/> at position <paramref name="index"/>.</value>
        /// <param name="index">The zero-based index of the element to get or set.</param>
        /// <exception cref="ArgumentOutOfRangeException"> <para><paramref name="index"/> is less than zero.</para> <para>-or-</para> <para><paramref name="index"/> is equal to or greater than <see cref="System.Collections.CollectionBase.Count"/>.</para> </exception>
        public BSImage this[int index]
        {
            // The cast throws if something other than a BSImage was stored through the base IList.
            get { return (BSImage)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Adds an instance of type <see cref="BSImage"/> to the end of this collection.
        /// </summary>
        /// <param name="value">The <see cref="BSImage"/> to add to the end of this collection.</param>
        /// <returns> The index at which the <paramref name="value"/> has been added.</returns>
        /// <see cref="System.Collections.CollectionBase.List"/>
        public int Add(BSImage val)
        {
            return List.Add(val);
        }

        /// <summary>
        /// Adds the elements of an <see cref="BSImage"/> array to the end of this collection.
        /// </summary>
        /// <param name="value">An array of type <see cref="BSImage"/> containing the elements to be added to the end of this collection.</param>
        /// <exception cref="System.ArgumentNullException"><para><paramref name="value"/> is a null reference (<b>Nothing</b> in Visual Basic).</para></exception>
	    public void AddRange(BSImage[] val)
        {
            // A null array throws at val.Length before anything is added.
            for (int i = 0; i < val.Length; i++)
            {
                this.Add(val[i]);
            }
        }

        /// <summary>
        /// Adds the contents of another <see cref="BSImageCollection"/> to the end of this collection.
        /// </summary>
        /// <param name="value">A <see cref="BSImageCollection"/> containing the instances of type <see cref="BSImage"/> to be added to the end of this collection.</param>
        /// <exception cref="System.ArgumentNullException"><para><paramref name="value"/> is a null reference (<b>Nothing</b> in Visual Basic).</para></exception>
	    public void AddRange(BSImageCollection val)
        {
            for (int i = 0; i < val.Count; i++)
                this.Add(val[i]);
        }

        /// <summary>
        /// Determines whether a specfic value is in this collection.
        /// </summary>
        /// <param name="value">An integer value to locate in this collection.</param>
        /// <returns><b>true</b> if <paramref name="value"/> is found in this collection; otherwise, <b>false</b>.</returns>
        /// <see cref="System.Collections.CollectionBase.List"/>
        public bool Contains(int val)
        {
            return List.Contains(val);
        }

        /// <summary>
        /// Copies this collection to an array.
        /// </summary>
        /// <param name="array">An array to copy to.</param>
        /// <param name="index">The index to start from.</param>
        /// <see cref="System.Collections.CollectionBase.List"/>
        public void CopyTo(BSImage[] array, int index)
        {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// Returns the zero-based index of the first occurrence of a value in this collection.
        /// </summary>
        /// <param name="value">An <see cref="BSImage"/> value to locate in this collection.</param>
        /// <returns>The zero-based index of the first occurrence of <paramref name="value"/> if found; otherwise, -1.</returns>
        /// <see cref="System.Collections.CollectionBase.List"/>
        public int IndexOf(BSImage val)
        {
            return List.IndexOf(val);
        }

        /// <summary>
        /// Inserts an element into this collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which <paramref name="value"/> should be inserted.</param>
        /// <param name="value">An <see cref="BSImage"/> value to insert.</param>
        /// <see cref="System.Collections.CollectionBase.List"/>
        public void Insert(int index, BSImage val)
        {
            List.Insert(index, val);
        }

        /// <summary>
        /// This hides the base GetEnumerator, so foreach over this type yields BSImage without a
        /// cast.
        /// </summary>
        public BSImageEnumerator GetEnumerator()
        {
            return new BSImageEnumerator(this);
        }

        /// <summary>
        /// Removes the first occurrence of a specific item from this collection.
        /// </summary>
        /// <param name="value">An integer value of the item to remove from the <see cref="BSImageCollection"/>.</param>
        /// <see cref="System.Collections.CollectionBase.List"/>
        public void Remove(int val)
        {
            List.Remove(val);
        }

        // Type-specific enumeration class, used by BSImageCollection.GetEnumerator.
        public class BSImageEnumerator : System.Collections.IEnumerator
        {
            private System.Collections.IEnumerator baseEnumerator;
            public BSImageEnumerator(BSImageCollection mappings)
            {
                // The cast to IEnumerable reaches the base enumerator. Calling GetEnumerator on
                // the collection type would return another BSImageEnumerator.
                this.baseEnumerator = ((System.Collections.IEnumerable)mappings).GetEnumerator();
            }

            public BSImage Current
            {
                get
                {
                    // As in the indexer, this cast fails for stored items that are not BSImage.
                    return (BSImage)(this.baseEnumerator.Current);
                }
            }

            object System.Collections.IEnumerator.Current
            {
                get
                {
                    return baseEnumerator.Current;
                }
            }

            public bool MoveNext()
            {
                return this.baseEnumerator.MoveNext();
            }

            public void Reset()
            {
                this.baseEnumerator.Reset();
            }
        }
    }
}
