// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;
using System.Collections;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>What a clone does when the target already holds a container of that name.</summary>
    public enum ContainerCloneAction
    {
        Add,
        Copy,
        Fail,
        ForWorkspace,
        Merge,
        Rename,
        Replace,
        ThrowException
    }

    /// <summary>Whether a cloned command reuses a macro of the same id or gets a new one.</summary>
    public enum MacroCloneAction
    {
        Create,
        UseExist
    }

    /// <summary>An element that holds a collection of items, such as a toolbar or a menu.</summary>
    public interface ICustomizationContainer
    {
        CustomizationCollection ContainerCollection { get; }
    }

    /// <summary>Thrown by a clone when the name, or an alias, is already taken in the target.</summary>
    [Serializable]
    public class DuplicateContainerException : Exception
    {
        public DuplicateContainerException(string name) : base(name)
        {
        }

        public DuplicateContainerException(string name, string conflictingAlias) : base(name)
        {
            ConflictingAliasName = conflictingAlias;
        }

        public bool IsAliasConflict
        {
            get { return ConflictingAliasName != null; }
        }

        public string ConflictingAliasName { get; private set; }
    }

    /// <summary>Thrown when a customization file cannot be written.</summary>
    [Serializable]
    public class FileSaveException : Exception
    {
        public FileSaveException(string message) : base(message)
        {
        }
    }
}
