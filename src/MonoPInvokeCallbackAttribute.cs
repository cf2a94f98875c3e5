/*
 * Marker attribute: the constructor takes a type but keeps nothing.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute{
	public MonoPInvokeCallbackAttribute(Type type){}
}
