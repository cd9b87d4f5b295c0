/*
 * Pairs a flat array of short block values with its x, y and z extents.
 */
using UnityEngine;

public class FlexiPlan
{
    public short[] blocks;
    public int x_size;
    public int y_size;
    public int z_size;

    public FlexiPlan(short[] bks, int p_x_size, int p_y_size, int p_z_size)
    {
        // Stores the caller's array reference, so later edits through either reference show in
        // both.
        blocks = bks;
        x_size = p_x_size;
        y_size = p_y_size;
        z_size = p_z_size;
    }
}
