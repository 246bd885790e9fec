// The host's list of the role animator's clips (there are no animation assets): for each value of the
// "state" parameter (EnumRoleAction), the animation events its clip sends to Actor, at seconds into it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class ClipList
{
    public static void Register()
    {
        var states = new Dictionary<int, KeyValuePair<float, string>[]>();
        // Attacks that fire once: fist, guns, bat, throw. The shot leaves at EventOpenFire; the clip's
        // end (EventOpenFireOver) returns the role to idle.
        foreach (EnumRoleAction attack in new[]
        {
            EnumRoleAction.MASS_ONE, EnumRoleAction.MASS_TWO, EnumRoleAction.MASS_THERE,
            EnumRoleAction.OPEN_FIRE1, EnumRoleAction.OPEN_FIRE2, EnumRoleAction.OPEN_FIRE3,
            EnumRoleAction.ATK_BASEBALLBAT_1, EnumRoleAction.ATK_BASEBALLBAT_2, EnumRoleAction.ATK_BASEBALLBAT_3,
            EnumRoleAction.ATK_THROW_OPERATION,
        })
            states[(int)attack] = Clip("EventOpenFire", 0.15f, "EventOpenFireOver", 0.45f);
        // The AWM's aim: the shot leaves at EventOpenFire (once released: Actor.isOpenFire holds it back
        // until then), EventOpenFireOver does not end an aim, EventActionOver returns to idle.
        states[(int)EnumRoleAction.ATK_SNIPER_START] = Clip("EventOpenFire", 0.3f, "EventOpenFireOver", 0.6f, "EventActionOver", 0.7f);
        // Held weapons (flamethrower, laser, gatling): EventActionStart turns the start into the
        // upper body's loop with its muzzle effect (the local player); a bot's shot leaves at
        // EventOpenFire and EventOpenFireOver ends it. Their end returns to idle.
        foreach (EnumRoleAction held in new[] { EnumRoleAction.ATK_FLAMERS_START, EnumRoleAction.ATK_LASER_START, EnumRoleAction.ATK_GATLIN_START })
            states[(int)held] = Clip("EventActionStart", 0.1f, "EventOpenFire", 0.2f, "EventOpenFireOver", 0.5f);
        states[(int)EnumRoleAction.ATK_FLAMERS_END] = Clip("EventActionOver", 0.2f);
        // Drinking: the raise (EventCure) turns into the drinking loop.
        states[(int)EnumRoleAction.CURE] = Clip("EventCure", 0.3f);
        Animator.ClipEvents["state"] = states;
    }

    static KeyValuePair<float, string>[] Clip(params object[] events)
    {
        return Enumerable.Range(0, events.Length / 2)
            .Select(i => new KeyValuePair<float, string>((float)events[2 * i + 1], (string)events[2 * i])).ToArray();
    }
}
