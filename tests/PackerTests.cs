using UnityEngine;
using Xunit;

public class PackerTests
{
    [Fact]
    public void PacksClampedValuesIntoTheirBitFields()
    {
        Assert.Equal(63f, Packer.ToFloat(1, 0, 0, 0));
        Assert.Equal(63f * (1 << 18), Packer.ToFloat(0, 0, 0, 1));
        Assert.Equal(63 + (31 << 12) + (63 << 6), Packer.ToFloat(2, 5, 0.5f, -1));
        Assert.Equal(Packer.ToFloat(1, 1, 0.5f, 0), Packer.ToFloat(new Vector4(3, 1, 0.5f, -2)));

        Assert.Equal(255f, Packer.ToFloat(1, 0, 0));
        Assert.Equal(255f * (1 << 16) + (127 << 8), Packer.ToFloat(-1, 0.5f, 9));

        Assert.Equal(4095f, Packer.ToFloat(1, -1));
        Assert.Equal(2047f * (1 << 12), Packer.ToFloat(-3, 0.5f));
    }
}
