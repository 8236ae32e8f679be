/*
 * Pairs a name with an ordering number. Equality compares names only, so two entries with the same
 * name but different orders count as equal.
 */
using System;
using UnityEngine;

public class Orderable : IEquatable<Orderable>
{
    private string name;
    private int order;

    public Orderable(string name, int order)
    {
        this.name = name;
        this.order = order;
    }

    public string GetName()
    {
        return name;
    }

    public int GetOrder()
    {
        return order;
    }


    public bool Equals(Orderable orderable)
    {
        return String.Equals(name, orderable.GetName());
    }
}
