/*
 * A single switch inside a TriggerGroup. The constructor registers the trigger with its group, and
 * Activate turns it on and asks the group to re-check all its members. Deactivate only clears the
 * flag and does not notify the group, so the group's IsAllTriggersOn is not recomputed.
 */
namespace World.Implementations
{
  using Interfaces;

  internal class Trigger : ITrigger
  {
    private bool isActivated;
    private TriggerGroup group;

    internal Trigger(TriggerGroup group)
    {
      this.Group = group;
      this.IsActivated = false;
      // Registering here puts the trigger in the list that the group scans in TriggerActivated.
      group.AddTrigger(this);
    }

    public bool IsActivated
    {
      get => this.isActivated;

      private set => this.isActivated = value;
    }

    public bool IsGroupActivated
    {
      get { return this.Group.IsAllTriggersOn; }
    }

    public bool HaveLinkedGates
    {
      get { return this.Group.HaveLinkedGates; }
    }

    ITriggerGroup ITrigger.Group
    {
      get { return this.Group; }
    }

    internal TriggerGroup Group
    {
      get => this.group;

      private set => this.group = value;
    }
    
    public void Activate()
    {
      // The flag is set before the group is notified, so the group's scan sees this trigger as on.
      this.IsActivated = true;
      this.Group.TriggerActivated();
    }

    public void Deactivate()
    {
      this.IsActivated = false;
    }
  }
}
