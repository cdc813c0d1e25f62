// The robots, as prefabs for the main scene: DogController's ally, which stands beside the player,
// and DogController1's creature, which EnemyMaster spawns.
using UnityEngine;

public static class Robots
{
    /// <summary>The layer of the walls that DogController1's raycast ahead looks for.</summary>
    public const int WallLayer = 8;

    /// <summary>The robot looks that GameManager1.RobotType() picks from, types 0 to 3.</summary>
    private const int Types = 4;

    /// <summary>What EnemyMaster spawns: DogController1's creature.</summary>
    public static GameObject[] Prefabs() => new[] { Creature() };

    /// <summary>The enemy base with a Rigidbody for the scripts' landing.</summary>
    private static GameObject Robot(string name, string tag)
    {
        GameObject prefab = EnemyParts.Prefab(name, tag);
        prefab.AddComponent<Rigidbody>();
        return prefab;
    }

    /// <summary>A claw: a child with a trigger box tagged as the weapon it is.</summary>
    private static GameObject Claw(GameObject robot, string name, string tag)
    {
        GameObject claw = Placeholders.Path(robot.transform, name);
        claw.tag = tag;
        claw.AddComponent<BoxCollider>().isTrigger = true;
        return claw;
    }

    private static GameObject Child(GameObject robot, string name, Vector3 localPosition, bool active = true)
    {
        GameObject child = Placeholders.Path(robot.transform, name);
        child.transform.localPosition = localPosition;
        child.SetActive(active);
        return child;
    }

    /// <summary>DogController's ally robot (a Friend), which the main scene puts beside the player:
    /// a look for every robot type, blades, mines and claws that hit enemies.</summary>
    public static GameObject Ally()
    {
        GameObject ally = Robot("Robot", "Friend");
        Child(ally, "BotMesh", Vector3.zero).AddComponent<SkinnedMeshRenderer>();
        DogController dog = ally.AddComponent<DogController>();
        dog.clawL = Claw(ally, "ClawL", "BSword");
        dog.clawR = Claw(ally, "ClawR", "BSword");
        dog.clawU = Claw(ally, "ClawU", "BSword");
        dog.robotTypeMat = new Material[Types];
        dog.animController = new RuntimeAnimatorController[Types];
        for (int i = 0; i < Types; i++)
        {
            dog.robotTypeMat[i] = new Material { name = "Robot" + i };
            dog.animController[i] = new RuntimeAnimatorController { name = "Robot" + i };
        }
        dog.rightHandWeapon = Child(ally, "RightHandWeapon", new Vector3(0.5f, 1f, 0f));
        dog.firePoint = Child(ally, "FirePoint", new Vector3(0f, 1f, 1f));
        dog.homingPoint = Child(ally, "HomingPoint", new Vector3(0f, 2f, 0f));
        dog.groundPos = Child(ally, "GroundPos", new Vector3(0f, 0f, 1.5f));
        dog.blade = MainScene.Prefab("Blade", "BSword");
        dog.blade2 = MainScene.Prefab("Blade2", "BSword");
        dog.mines = MainScene.Prefab("Mine", "Mine");
        Placeholders.Fill(dog);
        return ally;
    }

    /// <summary>DogController1's creature: claws that hit the player, a bat body and a stop effect.</summary>
    public static GameObject Creature()
    {
        GameObject creature = Robot("Creature1", "Enemy");
        DogController1 dog = creature.AddComponent<DogController1>();
        dog.clawL = Claw(creature, "ClawL", "GSword");
        dog.clawR = Claw(creature, "ClawR", "GSword");
        dog.clawU = Claw(creature, "ClawU", "GSword");
        dog.normalBody = new[] { creature.transform.Find("Body").gameObject };
        dog.batEffectBody = new[] { Child(creature, "BatBody", Vector3.zero, false) };
        dog.stopEffect = Child(creature, "StopEffect", Vector3.zero, false);
        dog.wallLayer = 1 << WallLayer;
        Placeholders.Fill(dog);
        return creature;
    }
}
