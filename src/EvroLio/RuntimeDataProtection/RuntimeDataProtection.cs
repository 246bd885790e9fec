// EvroLio.RuntimeDataProtection is InJoy.RuntimeDataProtection under the library's newer name. Its types are
// InJoy's own, reached from every file through these aliases, so both imports name the same types.
global using EncryptInt = InJoy.RuntimeDataProtection.EncryptInt;
global using EncryptFloat = InJoy.RuntimeDataProtection.EncryptFloat;

namespace EvroLio.RuntimeDataProtection
{
}
