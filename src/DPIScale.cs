namespace Brivato.Erp.PushIMSetup
{
    /// <summary>
    /// Scale against 96 DPI on each axis; 144 DPI gives 1.5.
    /// </summary>
    public class DPIScale
    {
        public float X { get; set; }

        public float Y { get; set; }
    }
}
