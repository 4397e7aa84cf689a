public enum Align { _alignment, TopLeft, TopCenter, TopRight, MidLeft, MidCenter, MidRight, BottomLeft, BottomCenter, BottomRight, Left, Center, Right, Top, MidY, Bottom }
