/*
 * Presents an enumerator of TFrom as an enumerator of TTo by forwarding every call and casting
 * each element through object. Reading Current throws InvalidCastException when an element is not
 * a TTo.
 */
using System.Collections;
using System.Collections.Generic;

public class CastedEnumerator<TTo, TFrom> : IEnumerator<TTo> {
    public IEnumerator<TFrom> BaseEnumerator;

    public CastedEnumerator(IEnumerator<TFrom> baseEnumerator) {
        this.BaseEnumerator = baseEnumerator;
    }

    public void Dispose() {
        BaseEnumerator.Dispose();
    }

    object IEnumerator.Current {
        get { return BaseEnumerator.Current; }
    }

    public bool MoveNext() {
        return BaseEnumerator.MoveNext();
    }

    public void Reset() {
        BaseEnumerator.Reset();
    }

    public TTo Current {
        get { return (TTo) (object) BaseEnumerator.Current; }
    }
}
