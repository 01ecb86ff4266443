// A plain stand-in for the Invector third-person kit (Asset Store, no registry serves it): only
// the members that src/ calls.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Invector.CharacterController
{
    public class vThirdPersonController : MonoBehaviour { public float currentHealth = 100; }
}

namespace Invector
{
    public class v_AIController : MonoBehaviour { public float currentHealth = 100, maxHealth = 100; }
}

namespace Invector.ItemManager
{
    public class ItemReference
    {
        public int id, amount = 1;
        public ItemReference(int id) { this.id = id; }
    }

    public class vItemManager : MonoBehaviour
    {
        public readonly List<ItemReference> items = new List<ItemReference>();
        public void AddItem(ItemReference item) => items.Add(item);
        public bool ContainItem(int id) => items.Any(i => i.id == id);
    }
}

// The shooter and melee parts, which the scripts reach without a using.
public class vShooterWeapon : MonoBehaviour { public string weaponName; }
public class vShooterManager : MonoBehaviour { public vShooterWeapon rWeapon; }
public class vMeleeWeapon : MonoBehaviour { }
public class vMeleeManager : MonoBehaviour { public vMeleeWeapon rightWeapon; }
public class vLockOnShooter : MonoBehaviour { }
