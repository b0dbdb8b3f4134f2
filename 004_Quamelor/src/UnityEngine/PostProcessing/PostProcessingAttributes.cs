namespace UnityEngine.PostProcessing
{
    // Used to identify a local enum parameter that needs to use a custom setter & getters explicitly
    public sealed class GetSetAttribute : PropertyAttribute
    {
        public readonly string name;
        /// <summary>
        /// The only mutable field here. name, min and method are readonly and fixed at
        /// construction.
        /// </summary>
        public bool dirty;

        public GetSetAttribute(string name)
            => this.name = name;
    }

    // Used to specify the minimum value of a float/int
    public sealed class MinAttribute : PropertyAttribute
    {
        public readonly float min;

        /// <summary>
        /// Stored as a float so one attribute serves both float and int fields.
        /// </summary>
        public MinAttribute(float min)
            => this.min = min;
    }

    // Used to specify which method to use when making a trackball property field
    public sealed class TrackballAttribute : PropertyAttribute
    {
        public readonly string method;

        public TrackballAttribute(string method)
            => this.method = method;
    }
}
