/*
 * Exposes an IList<TFrom> as an IList<TTo> without copying it. Every read and write forwards to
 * BaseList and casts elements through object in each direction, so a change made through either
 * view shows in both.
 */
using System.Collections;
using System.Collections.Generic;

public class CastedList<TTo, TFrom> : IList<TTo> {
    public IList<TFrom> BaseList;

    public CastedList(IList<TFrom> baseList) {
        this.BaseList = baseList;
    }

    /// <summary>
    /// The non-generic enumerator returns the base elements without casting them.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator() {
        return BaseList.GetEnumerator();
    }

    public IEnumerator<TTo> GetEnumerator() {
        return new CastedEnumerator<TTo, TFrom>(BaseList.GetEnumerator());
    }

    public int Count {
        get { return BaseList.Count; }
    }

    public bool IsReadOnly {
        get { return BaseList.IsReadOnly; }
    }

    public void Add(TTo item) {
        BaseList.Add((TFrom) (object)item);
    }

    public void Clear() {
        BaseList.Clear();
    }

    public bool Contains(TTo item) {
        return BaseList.Contains((TFrom) (object)item);
    }

    public void CopyTo(TTo[] array, int arrayIndex) {
        // Casts the whole array, which succeeds only when a TTo[] is also a TFrom[], as with
        // identical types or reference types related through array covariance; in any other case
        // it throws.
        BaseList.CopyTo((TFrom[]) (object) array, arrayIndex);
    }

    public bool Remove(TTo item) {
        return BaseList.Remove((TFrom) (object) item);
    }

    public TTo this[int index] {
        get { return (TTo) (object) BaseList[index]; }
        set { BaseList[index] = (TFrom) (object) value; }
    }

    public int IndexOf(TTo item) {
        return BaseList.IndexOf((TFrom) (object) item);
    }

    public void Insert(int index, TTo item) {
        BaseList.Insert(index, (TFrom) (object) item);
    }

    public void RemoveAt(int index) {
        BaseList.RemoveAt(index);
    }
}
