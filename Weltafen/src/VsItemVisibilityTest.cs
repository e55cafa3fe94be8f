/*
 * Generic predicate delegate that returns whether one item of type T passes a visibility test.
 */
namespace Weltafen {
public delegate bool VsItemVisibilityTest<T>(T _item);
}
