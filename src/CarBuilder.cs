/*
 * Assembles a car GameObject from a CarBlueprint by instantiating prefabs named in the
 * GameManager's resource table. Build creates the body and fills each wheel slot. It parents the
 * topper and hood to the mount chosen by their AttributeData position and links any joint under
 * that mount to the body. It then lowers the body's mass by the mass of every child Rigidbody, and
 * optionally adds the driving components.
 */
using UnityEngine;

public static class CarBuilder
{
    public static GameObject Build(CarBlueprint blueprint, bool control = false)
    {
        // Every blueprint key must exist in the Prefabs table, since the indexer is used directly.
        GameObject car = Object.Instantiate(Singleton<GameManager>.Instance.Resources.Prefabs[blueprint.Car]);
        CarPrefab carPrefab = car.GetComponent<CarPrefab>();
        // One wheel instance per slot in CarPrefab.Wheels, reset to the slot's origin, rotation
        // and unit scale.
        foreach (Transform wheelSlot in carPrefab.Wheels)
        {
            GameObject wheel = Object.Instantiate(Singleton<GameManager>.Instance.Resources.Prefabs[blueprint.Wheel]);
            wheel.transform.SetParent(wheelSlot);
            wheel.transform.localPosition = Vector3.zero;
            wheel.transform.localRotation = Quaternion.identity;
            wheel.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        GameObject topper = Object.Instantiate(Singleton<GameManager>.Instance.Resources.Prefabs[blueprint.Topper]);
        // The topper prefab must carry AttributeData; GetAttributeTransform reads its Position to
        // pick the mount.
        topper.transform.SetParent(GetAttributeTransform(carPrefab, topper));
        topper.transform.localPosition = Vector3.zero;
        topper.transform.localRotation = Quaternion.identity;
        topper.transform.localScale = new Vector3(1f, 1f, 1f);
        // The lookup runs again after parenting, so this also finds a CharacterJoint inside the
        // topper just attached.
        CharacterJoint topperJoint = GetAttributeTransform(carPrefab, topper).GetComponentInChildren<CharacterJoint>();
        if (topperJoint != null)
        {
            topperJoint.connectedBody = car.GetComponent<Rigidbody>();
        }
        GameObject hood = Object.Instantiate(Singleton<GameManager>.Instance.Resources.Prefabs[blueprint.Hood]);
        hood.transform.SetParent(GetAttributeTransform(carPrefab, hood));
        hood.transform.localPosition = Vector3.zero;
        hood.transform.localRotation = Quaternion.identity;
        hood.transform.localScale = new Vector3(1f, 1f, 1f);
        CharacterJoint hoodJoint = GetAttributeTransform(carPrefab, hood).GetComponentInChildren<CharacterJoint>();
        if (hoodJoint != null)
        {
            hoodJoint.connectedBody = car.GetComponent<Rigidbody>();
        }
        // The total stays at 100: for example, a topper body of 5 and a hood body of 3 leave the
        // chassis at 92.
        Rigidbody carBody = car.GetComponent<Rigidbody>();
        carBody.mass = 100f;
        // GetComponentsInChildren includes the car's own Rigidbody, which the inequality test
        // skips.
        Rigidbody[] rigidbodies = car.GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody rigidbody in rigidbodies)
        {
            if (rigidbody != carBody)
            {
                carBody.mass -= rigidbody.mass;
            }
        }
        if (control)
        {
            // Only driven cars get CarControl and CarScore; display cars stay passive.
            car.AddComponent<CarControl>();
            car.AddComponent<CarScore>();
        }
        return car;
    }

    /// <summary>
    /// Maps an attachment's AttributeData.Position to the matching mount transform on the car; any
    /// position not listed returns null, which then parents the attachment to the scene root.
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
