/*
 * An attribute that carries one integer, set at construction and exposed as Pet, and a value type
 * that stores a long x and a long y.
 */
using System;
using UnityEngine;

public class MyTypeAttribute : Attribute
{
    protected int m_thePet;
    public MyTypeAttribute(int pet)//构造器
    {
        m_thePet = pet;
    }
    public int Pet
    {
        get { return m_thePet; }
        set { m_thePet = value; }
    }
}


public struct POINT
{
    public long x;

    public long y;

    public POINT(long X, long Y)
    {
        x = X;
        y = Y;
    }
}
