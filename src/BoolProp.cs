/*
 * Reference-counted flag: true while Acquire calls outnumber Release calls since Reset.
 */
using UnityEngine;
public struct BoolProp {
	int refCount;

	public void Acquire() {
		refCount++;
	}

	public void Release() {
		refCount--;
	}

	public void Reset() {
		refCount = 0;
	}

	public static implicit operator bool(BoolProp s) {
		return s.refCount > 0;
	}
}
