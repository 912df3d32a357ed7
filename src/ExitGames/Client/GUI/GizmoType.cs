namespace ExitGames.Client.GUI
{
    /// <summary>Available gizmo shapes.</summary>
    public enum GizmoType
    {
        /// <summary>WireSphere Gizmo.</summary>
        WireSphere = 0,
        /// <summary>Sphere Gizmo.</summary>
        Sphere = 1,
        /// <summary>WireCube Gizmo.</summary>
        WireCube,
        /// <summary>Cube Gizmo.</summary>
        Cube,
    }
}
