using System;
using System.Collections.Generic;

/// <summary>
/// The scenes' aliases: names the game's texts use for a scene, each with the scene it stands for.
/// </summary>
public class AliasMgr
{
    private readonly Dictionary<string, string> aliases = new Dictionary<string, string>();

    /// <summary>
    /// Adds the aliases of a text, one "alias=scene" per line; a later line replaces an earlier
    /// alias of the same name.
    /// </summary>
    public void Register(string text)
    {
        foreach (string line in text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
        {
            int equals = line.IndexOf('=');
            if (equals > 0)
            {
                aliases[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
            }
        }
    }
}
