/*
 * Names the Windows service type values, both the single bits and the combined values made from
 * them.
 */
namespace Diag.Database.Models.Win
{ 
    /// <summary>
    /// There is no Flags attribute, so a combination of bits that is not listed here prints as a
    /// bare number.
    /// </summary>
    public enum ServiceType
    {
        Unknown = 0x00,
        KernelDriver = 0x01,
        FileSystemDriver = 0x02,
        Adapter = 0x04,
        RecognizerDriver = 0x08,
        Win32OwnProcess = 0x10,
        Win32ShareProcess = 0x20,
        /// <summary>
        /// 0x30 is 0x10 | 0x20, which sets both the own-process bit and the share-process bit.
        /// </summary>
        Win32OwnShareProcess = 0x30,
        UserService = 0x40,
        UserServiceInstance = 0x80,
        UserServiceOwnInstance = 0xD0,       // UserService + UserServiceInstance + OwnProcess
        UserServiceShareInstance = 0xE0,     // UserService + UserServiceInstance + ShareProcess
        UserServiceOwnShareInstance = 0xF0,  // UserService + UserServiceInstance + OwnShareProcess
        /// <summary>
        /// Adding 0x100 to 0x10 gives 0x110 and adding it to 0x20 gives 0x120, the two interactive
        /// values that follow.
        /// </summary>
        InteractiveProcess = 0x100,
        Win32OwnProcessInteractive = 0x110,  // Win32OwnProcess + InteractiveProcess
        Win32ShareProcessInteractive = 0x120 // Win32ShareProcess + InteractiveProcess
            }
}
