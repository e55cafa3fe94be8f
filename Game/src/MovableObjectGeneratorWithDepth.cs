/*
 * Gives each pooled object a random depth in [0, 1] as it is created and keeps the depth-carrying
 * objects in a list sorted by descending depth. Each new object is moved to the sibling index
 * matching its list position, so higher depth values come earlier among the siblings. Objects
 * without a FakeDepthRandomizer are neither given a depth nor sorted.
 */
using System.Collections.Generic;
using UnityEngine;

//Spawns objects with random z-depth
public class MovableObjectGeneratorWithDepth : MovableObjectGenerator
{
    protected List<FakeDepthRandomizer> _depthObjects = new List<FakeDepthRandomizer>();

    protected override MovableObject InstantiateMovableObject()
    {
        float depth = Random.Range(0f, 1f);

        MovableObject moveableObject = base.InstantiateMovableObject();
        RectTransform objRectTransform = moveableObject.rectTransform;

        //calculate and set depth
        FakeDepthRandomizer depthRandomizer = objRectTransform.GetComponent<FakeDepthRandomizer>();
        if (depthRandomizer != null)
        {
            depthRandomizer.InitializeRandomDepth(depth);

            bool sortedIn = false;
            for (int i = 0; i < _depthObjects.Count; ++i)
            {
                // The object is inserted before the first entry with a smaller depth; for example,
                // depth 0.5 goes in front of an existing 0.3 while staying behind 0.7.
                if (depth > _depthObjects[i].depth)
                {
                    _depthObjects.Insert(i, depthRandomizer);
                    depthRandomizer.transform.SetSiblingIndex(i);
                    sortedIn = true;
                    break;
                }
            }
            // The object with the smallest depth so far is appended, and it keeps the sibling
            // position that instantiation gave it.
            if (!sortedIn)
            {
                _depthObjects.Add(depthRandomizer);
            }
        }

        return moveableObject;
    }
}
