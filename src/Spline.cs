using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A chain of cubic Bézier curves in world space: 3n+1 points for n curves, and a twist in degrees
/// at each curve end (n+1). t runs from 0 to 1 over the whole chain.
/// </summary>
[Serializable]
public class Spline
{
    public List<Vector3> m_points = new List<Vector3>();
    public List<float> m_twists = new List<float>();

    public int CurveCount { get { return (m_points.Count - 1) / 3; } }

    public Vector3 GetPoint(float t)
    {
        float u;
        int i = GetCurve(t, out u) * 3;
        float v = 1 - u;
        return m_points[i] * (v * v * v) + m_points[i + 1] * (3 * v * v * u) + m_points[i + 2] * (3 * v * u * u) + m_points[i + 3] * (u * u * u);
    }

    /// <summary>
    /// The derivative of the curve at t, per unit of the curve's own parameter.
    /// </summary>
    public Vector3 GetVelocity(float t)
    {
        float u;
        int i = GetCurve(t, out u) * 3;
        float v = 1 - u;
        return (m_points[i + 1] - m_points[i]) * (3 * v * v) + (m_points[i + 2] - m_points[i + 1]) * (6 * v * u) + (m_points[i + 3] - m_points[i + 2]) * (3 * u * u);
    }

    public Vector3 GetDirection(float t)
    {
        return GetVelocity(t).normalized;
    }

    /// <summary>
    /// Linear between the twists at the ends of the curve that t falls in.
    /// </summary>
    public float GetTwist(float t)
    {
        float u;
        int i = GetCurve(t, out u);
        return Mathf.Lerp(m_twists[i], m_twists[i + 1], u);
    }

    /// <summary>
    /// The index of the curve that t falls in, and u, the position on that curve from 0 to 1.
    /// </summary>
    private int GetCurve(float t, out float u)
    {
        if (t >= 1)
        {
            u = 1;
            return CurveCount - 1;
        }
        t = Mathf.Clamp01(t) * CurveCount;
        int i = (int)t;
        u = t - i;
        return i;
    }
}
