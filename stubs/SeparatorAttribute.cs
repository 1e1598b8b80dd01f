// Stand-in for the inspector-heading attribute of an outside asset: a heading, and nothing else.
using System;

public class SeparatorAttribute : Attribute
{
    public SeparatorAttribute(string title) { }
}
