using UnityEngine;

public static class CarBuilder
{
    /// <summary>
    /// Builds a car from a blueprint; with control it also adds driving and scoring components.
    /// </summary>
    public static GameObject Build(CarBlueprint blueprint, bool control = false)
    {
        // Each blueprint key must exist in the Prefabs table, or the lookup throws.
        GameObject gameObject = Object.Instantiate(Singleton<GameManager>.Instance.Resources.Prefabs[blueprint.Car]);
        CarPrefab component = gameObject.GetComponent<CarPrefab>();
        Transform[] wheels = component.Wheels;
        // One wheel prefab is parented under each wheel slot and reset to that slot's local pose.
        foreach (Transform transform in wheels)
        {
            GameObject gameObject2 = Object.Instantiate(Singleton<GameManager>.Instance.Resources.Prefabs[blueprint.Wheel]);
            gameObject2.transform.SetParent(transform);
            gameObject2.transform.localPosition = Vector3.zero;
            gameObject2.transform.localRotation = Quaternion.identity;
            gameObject2.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        GameObject gameObject3 = Object.Instantiate(Singleton<GameManager>.Instance.Resources.Prefabs[blueprint.Topper]);
        // The part's AttributeData decides which slot it goes to; without that component this
        // throws, and an unhandled position gives a null parent.
        gameObject3.transform.SetParent(GetAttributeTransform(component, gameObject3));
        gameObject3.transform.localPosition = Vector3.zero;
        gameObject3.transform.localRotation = Quaternion.identity;
        gameObject3.transform.localScale = new Vector3(1f, 1f, 1f);
        // A joint on the attached part is linked to the car body so the part swings with the car.
        CharacterJoint componentInChildren = GetAttributeTransform(component, gameObject3).GetComponentInChildren<CharacterJoint>();
        if (componentInChildren != null)
        {
            componentInChildren.connectedBody = gameObject.GetComponent<Rigidbody>();
        }
        GameObject gameObject4 = Object.Instantiate(Singleton<GameManager>.Instance.Resources.Prefabs[blueprint.Hood]);
        gameObject4.transform.SetParent(GetAttributeTransform(component, gameObject4));
        gameObject4.transform.localPosition = Vector3.zero;
        gameObject4.transform.localRotation = Quaternion.identity;
        gameObject4.transform.localScale = new Vector3(1f, 1f, 1f);
        CharacterJoint componentInChildren2 = GetAttributeTransform(component, gameObject4).GetComponentInChildren<CharacterJoint>();
        if (componentInChildren2 != null)
        {
            componentInChildren2.connectedBody = gameObject.GetComponent<Rigidbody>();
        }
        Rigidbody component2 = gameObject.GetComponent<Rigidbody>();
        // Child rigidbodies' masses are subtracted, so the total of all bodies stays 100; for
        // example, two 10-mass parts leave the body at 80.
        component2.mass = 100f;
        Rigidbody[] componentsInChildren = gameObject.GetComponentsInChildren<Rigidbody>();
        Rigidbody[] array2 = componentsInChildren;
        foreach (Rigidbody rigidbody in array2)
        {
            if (rigidbody != component2)
            {
                component2.mass -= rigidbody.mass;
            }
        }
        if (control)
        {
            gameObject.AddComponent<CarControl>();
            gameObject.AddComponent<CarScore>();
        }
        return gameObject;
    }

    /// <summary>
    /// Maps the attribute's position enum to the matching mount point on the car prefab; returns
    /// null for unlisted values.
    /// </summary>
    private static Transform GetAttributeTransform(CarPrefab prefab, GameObject attribute)
    {
        Transform result = null;
        switch (attribute.GetComponent<AttributeData>().Position)
        {
            case Enums.AttributePosition.HoodFront:
                result = prefab.HoodFront;
                break;
            case Enums.AttributePosition.HoodTop:
                result = prefab.HoodTop;
                break;
            case Enums.AttributePosition.TopperFront:
                result = prefab.TopperFront;
                break;
            case Enums.AttributePosition.TopperMiddle:
                result = prefab.TopperMiddle;
                break;
            case Enums.AttributePosition.TopperBack:
                result = prefab.TopperBack;
                break;
            case Enums.AttributePosition.TopperLarge:
                result = prefab.TopperLarge;
                break;
        }
        return result;
    }
}
