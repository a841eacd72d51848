// Replacement for Unity's ExposedReference<T> (UnityEngine): an asset's reference to a scene object, resolved by name through the director's reference table.
namespace UnityEngine
{
    [System.Serializable]
    public struct ExposedReference<T> where T : Object
    {
        public PropertyName exposedName;
        public Object defaultValue;

        public T Resolve(IExposedPropertyTable resolver)
        {
            Object value = resolver.GetReferenceValue(exposedName, out bool valid);
            return (valid ? value : defaultValue) as T;
        }
    }
}
