/*
 * Serializable 2D position; TransformData extends it with a Z angle and an X scale.
 */
using System;

[Serializable]
public class PosData {
    public float posX;
    public float posY;
}




//Trasnform Data
public class TransformData : PosData {
    public float angleZ { get; set; }
    public float scaleX { get; set; }
}
