/*
 * Tracks whether every trigger in a group is on and raises events when the group opens or is
 * reset. Triggers add themselves through AddTrigger and call TriggerActivated when switched on,
 * and the group then scans all of them. Once all are on, it fires AllTriggersActivated and marks
 * each connected group open without firing that group's events. Reset closes the group and its
 * connected groups and fires AllTriggersDeactivated. ActivateByBomb and ActivateByJennycide let
 * bomb groups and the monster group run the same check without a trigger.
 */
namespace World.Implementations
{
  using System;
  using System.Collections.Generic;
  using Core;
  using Core.Interfaces.Keys;
  using Interfaces;
  using UnityEngine;

  public class TriggerGroup : ITriggerGroup
  {
    private List<ITriggerObject> triggerObjects;
    private List<GameObject> portalObjects;
    private List<Trigger> triggers;
    private List<TriggerGroup> connectedGroups;

    private bool bomb;

    internal TriggerGroup(int groupID, bool alreadyUnlocked, bool bomb = false)
    {
      this.triggers = new List<Trigger>();
      this.triggerObjects = new List<ITriggerObject>();
      this.portalObjects = new List<GameObject>();
      this.connectedGroups = new List<TriggerGroup>();

      this.GroupID = groupID;
      this.bomb = bomb;
      // alreadyUnlocked makes the group start open, and bomb defaults to false.
      if (alreadyUnlocked)
      {
        this.IsAllTriggersOn = true;
      }
      else
      {
        this.IsAllTriggersOn = false;
      }
    }

    public event AllTriggerEvent AllTriggersActivated;

    public event AllTriggerEvent AllTriggersDeactivated;

    public IRoomID RoomID { get; internal set; }

    public bool IsAllTriggersOn { get; internal set; }

    public bool HaveLinkedGates { get; internal set; }

    /// <summary>
    /// The monster group is identified by a shared constant ID rather than by a flag.
    /// </summary>
    internal bool IsMonsterGroup => this.GroupID == Constants.Triggers.MonsterDoor;

    public int GroupID { get; private set; }

    public List<ITriggerObject> TriggerObjects
    {
      get { return this.triggerObjects; }
    }

    public List<GameObject> PortalObjects
    {
      get { return this.portalObjects; }
    }

    internal void AddConnectedGroup(TriggerGroup group)
    {
      this.connectedGroups.Add(group);
    }

    /// <summary>
    /// The groups that open and close with this one, filled by AddConnectedGroup.
    /// </summary>
    public List<TriggerGroup> ConnectedGroups
    {
      get { return this.connectedGroups; }
    }

    internal void AddTrigger(Trigger trigger)
    {
      this.triggers.Add(trigger);
    }

    internal void TriggerActivated()
    {
      // Activating a group that is already open is an error unless the group has linked gates or
      // is the monster group; those cases pass through and rescan.
      if (this.IsAllTriggersOn)
      {
        if (!this.HaveLinkedGates && !this.IsMonsterGroup)
        {
          throw new Exception("Trying to activate a trigger in a group where all triggers are already activated.");
        }
      }

      // Groups with these fixed IDs never change state here: they keep their initial state and no
      // event fires.
      if (this.GroupID == Constants.Triggers.AlwaysLocked ||
          this.GroupID == Constants.Triggers.AlwaysLockedAlt ||
          this.GroupID == Constants.Triggers.AlwaysOpen ||
          this.GroupID == Constants.Triggers.FireBasinAlwaysLocked)
      {
        return;
      }

      // Go through all triggers, and check if they are all activated
      this.IsAllTriggersOn = true;
      foreach (Trigger trigger in this.triggers)
      {
        if (!trigger.IsActivated)
        {
          // The first trigger that is off stops the scan, and a group with no triggers at all
          // counts as all on.
          this.IsAllTriggersOn = false;
          break;
        }
      }

      if (this.IsAllTriggersOn)
      {
        // This is what creates the event
        this.AllTriggersActivated?.Invoke(this);
        // Connected groups are only marked open: their events are not raised and their own
        // connected groups are not visited.
        foreach (TriggerGroup group in this.connectedGroups)
        {
          group.IsAllTriggersOn = true;
        }
      }
    }

    public void Reset()
    {
      // Closes the group whatever its triggers' states, and the triggers' own flags are not
      // cleared.
      this.IsAllTriggersOn = false;
      foreach (TriggerGroup group in this.connectedGroups)
      {
        group.IsAllTriggersOn = false;
      }

      // Fired even if the group was already closed.
      this.AllTriggersDeactivated?.Invoke(this);
    }

    public void ActivateByBomb()
    {
      // Runs the same scan a trigger would, so the group opens only if every registered trigger is
      // already on or there are none.
      if (this.bomb)
      {
        this.TriggerActivated();
      }
      else
      {
        // A group that is not a bomb group is left untouched, and only an error is logged.
        Debug.LogError("Trying to activate a bomb trigger group, but the group is not set to be a bomb group.");
      }
    }

    public void ActivateByJennycide()
    {
      if (this.IsMonsterGroup)
      {
        // Like the bomb path, this opens the group only if the trigger scan finds every trigger
        // on.
        this.TriggerActivated();
      }
      else
      {
        Debug.LogError("Trying to activate a monster trigger group, but the group is not set to be a monster group.");
      }
    }
  }
}
